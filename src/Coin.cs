/*
 * Shows the player's coin count with digit grouping, writing it on enable and again in LateUpdate
 * whenever the stored coin value differs from the one captured on enable.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

    UnityEngine.UI.Text myText;
    /// <summary>
    /// Coin value read in OnEnable, compared against the live value each LateUpdate.
    /// </summary>
    decimal prevCoin;

    private void Awake()
    {
        myText = GetComponentInChildren<UnityEngine.UI.Text>();
    }

    private void OnEnable()
    {
        prevCoin = PlayerInfo.Instance.myData.coin;
        if (myText)
        {
            myText.text = PlayerInfo.Instance.myData.coin.ToString("N0");
        }
    }

    private void LateUpdate()
    {
        if (prevCoin != (decimal)PlayerInfo.Instance.myData.coin)
        {
            if (myText)
            {
                myText.text = PlayerInfo.Instance.myData.coin.ToString("N0");
            }
        }
    }

}
