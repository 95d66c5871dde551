/*
 * Shows and hides a two-part laser by scaling its transforms. LaserStart sets the start piece to
 * full scale and grows the end piece's Y from 0 to laserSize over 1 s. LaserStop, which also runs
 * on every enable, collapses both pieces to zero scale. Either transform may be unassigned, in
 * which case it is skipped.
 */
using UnityEngine;
using DG.Tweening;

public class LaserObject : MonoBehaviour
{
    public Transform laserStart;
    public Transform laserEnd;
    public float laserSize = 90.0f;

    void OnEnable()
    {
        LaserStop();
    }

    public void LaserStart()
    {
        if (laserStart)
        {
            laserStart.localScale = Vector3.one;
        }

        if (laserEnd)
        {
            laserEnd.localScale = new Vector3(1.0f, 0, 1.0f);
            laserEnd.DOScaleY(laserSize, 1.0f).SetEase(Ease.OutQuad);
        }
    }

    public void LaserStop()
    {
        if (laserStart)
        {
            laserStart.localScale = Vector3.zero;
        }

        if (laserEnd)
        {
            laserEnd.localScale = Vector3.zero;
        }
    }
}
