/*
 * Shows a planet's level as "Lv. N" and an integer value on two serialized labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetInfoUI : MonoBehaviour
{
    [SerializeField]
    private Text levelText;

    [SerializeField]
    private Text subText;

    public void SetLevel(int level)
    {
        levelText.text = "Lv. " + level.ToString();
    }

    public void SetSubText(int i)
    {
        subText.text = i.ToString();
    }

}
