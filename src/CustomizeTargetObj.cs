/*
 * Follows the drag position and tracks which slot triggers it overlaps, lighting the nearest one
 * with the picked turret's sprite and tinting the rest. CannonDragAndDrop sets isSelected in its
 * pick and release methods and calls TouchUp on release to learn the chosen slot. While no slot is
 * overlapped, the tempImg preview is shown instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomizeTargetObj : MonoBehaviour {

    [HideInInspector]
    public Transform transform;
    SpriteRenderer spriteRenderer;

    public UnityEngine.UI.Image tempImg;
    UnityEngine.UI.Image myImage;

    [HideInInspector]
    public CannonDragAndDrop dragDrop;

    public bool isSelected;

    void Awake()
    {
        transform = GetComponent<Transform>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        myImage = GetComponent<UnityEngine.UI.Image>();

    }

    void OnEnable()
    {
        collHashSet.Clear();

        nearestColl = null;
    }

    Collider2D nearestColl;

    /// <summary>
    /// Slot colliders currently overlapping this object; the HashSet keeps each one at most once.
    /// </summary>
    HashSet<Collider2D> collHashSet = new HashSet<Collider2D>();

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!collHashSet.Contains(col))
            collHashSet.Add(col);
    }

    /// <summary>
    /// A slot left behind goes back to the base sprite in translucent green.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        if (collHashSet.Contains(col))
        {
            collHashSet.Remove(col);
            SpriteRenderer renderer = col.GetComponent<SpriteRenderer>();
            if (renderer)
            {
                if (dragDrop.baseSprite)
                {
                    renderer.sprite = dragDrop.baseSprite;
                }
                renderer.color = new Color(0.0f, 1.0f, 0.44f, 0.5f);
            }

        }
    }

    Vector3 myPrevPos = Vector3.zero;
    void FixedUpdate()
    {
        // Skips work while the object hasn't moved since the last selected update, and while
        // nothing is picked.
        if (myPrevPos == transform.position)
        {
            return;
        }

        if (!isSelected)
        {
            return;
        }

        if (collHashSet.Count > 0)
        {
            // 계산해서 비교
            float min = 9999;

            foreach (Collider2D coll in collHashSet)
            {
                float dist = (transform.position - coll.transform.position).magnitude;

                SpriteRenderer renderer = coll.GetComponent<SpriteRenderer>();
                if (renderer)
                {
                    if (dragDrop.baseSprite)
                    {
                        renderer.sprite = dragDrop.baseSprite;
                    }
                    renderer.color = new Color(0.0f, 1.0f, 0.44f, 0.5f);
                }

                if (dist < min)
                {
                    min = dist;
                    this.nearestColl = coll;
                }
            }

            // 최소 temp
            if (this.nearestColl != null)
            {
                // 이미지 끄기
                if (tempImg)
                {
                    tempImg.enabled = false;
                }

                SpriteRenderer renderer = this.nearestColl.GetComponent<SpriteRenderer>();
                if (renderer)
                {
                    if (dragDrop.reserveSprite)
                    {
                        renderer.sprite = dragDrop.reserveSprite;
                    }
                    renderer.color = Color.white;
                }

                foreach (Collider2D coll in collHashSet)
                {
                    if (this.nearestColl != coll)
                    {
                        SpriteRenderer otherRenderer = coll.GetComponent<SpriteRenderer>();
                        if (otherRenderer)
                        {
                            otherRenderer.color = new Color(0.0f, 1.0f, 0.5f, 0.5f);
                        }
                    }
                }
            }
        }
        else
        {
            // With no overlap there is no target, so a release now places nothing.
            this.nearestColl = null;
            if (tempImg)
            {
                tempImg.enabled = true;
            }
        }

        // Updated only after a selected pass, so the first move after a pick is always processed.
        myPrevPos = transform.position;
    }

    /// <summary>
    /// Returns the slot that was nearest at the last update and clears it and the overlap set, so
    /// each pick's result is read once; returns null when no slot was nearest.
    /// </summary>
    public Collider2D TouchUp()
    {

        collHashSet.Clear();

        if (nearestColl)
        {
            Collider2D col = nearestColl;

            nearestColl = null;

            return col;
        }
        return null;
    }

}
