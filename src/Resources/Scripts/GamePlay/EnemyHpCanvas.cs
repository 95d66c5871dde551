/*
 * Keeps an enemy's health bars in step with the EnemyHealth in its parents every LateUpdate, and
 * can write the hit points as text.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class EnemyHpCanvas : MonoBehaviour {

    public UnityEngine.UI.Image hptop;
    public UnityEngine.UI.Image hptop2;
    public UnityEngine.UI.Text text;

    EnemyHealth enemyHealth;

    StringBuilder sb = new StringBuilder();

    void Awake()
    {
        enemyHealth = GetComponentInParent<EnemyHealth>();
    }

	void LateUpdate () {

        SetHp(enemyHealth.hp / enemyHealth.maxHp);
	}

    public void SetHp(float ratio)
    {
        if (hptop)
        {
            hptop.fillAmount = ratio;
            // The second bar is 0.05 shorter, so ratio 0.6 gives 0.55; Image clamps fillAmount to
            // 0..1, so at or below 0.05 it shows empty.
            hptop2.fillAmount = ratio - 0.05f;
        }
    }

    public void SetText(float hp, float maxHp)
    {
        // Reuses one StringBuilder; 75.8 of 200 becomes "(75 / 200)".
        sb.Length = 0;
        sb.Append("(");
        sb.Append((int)hp);
        sb.Append(" / ");
        sb.Append((int)maxHp);
        sb.Append(")");
        text.text = sb.ToString();
    }
}
