/*
 * Places four wall transforms one unit outside the visible screen edges whenever the object is
 * enabled, and turns them on or off together.
 */
using UnityEngine;

public class WallBoxPosition : MonoBehaviour
{
    public Transform rightWallTrans;
    public Transform leftWallTrans;
    public Transform topWallTrans;
    public Transform bottomWallTrans;

    void OnEnable()
    {
        // The world position of the top-right pixel corner gives the half-extents; mirroring it
        // assumes the view is centered on the parent's origin. For example, a corner at (8.9, 5)
        // puts the right wall at x 9.9 and the top wall at y 6.
        var screenPoint = Camera.main.ScreenToWorldPoint(new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight));
        rightWallTrans.localPosition = new Vector3(screenPoint.x + 1, 0);
        leftWallTrans.localPosition = new Vector3(-screenPoint.x - 1, 0);
        topWallTrans.localPosition = new Vector3(0, screenPoint.y + 1);
        bottomWallTrans.localPosition = new Vector3(0, -screenPoint.y - 1);
    }

    public void Off()
    {
        rightWallTrans.gameObject.SetActive(false);
        leftWallTrans.gameObject.SetActive(false);
        topWallTrans.gameObject.SetActive(false);
        bottomWallTrans.gameObject.SetActive(false);
    }
    public void On()
    {
        rightWallTrans.gameObject.SetActive(true);
        leftWallTrans.gameObject.SetActive(true);
        topWallTrans.gameObject.SetActive(true);
        bottomWallTrans.gameObject.SetActive(true);
    }
}
