/*
 * Offers one public method that plays the "mine_alarm" sound through AudioManager.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyMineSound : MonoBehaviour
{
    public void Sound()
    {
        AudioManager.Instance.PlaySFX("mine_alarm");
    }
}
