/*
 * Serves as the base for placeable turret objects. Awake caches the transform, an optional
 * CustomizeCheck child and every child sprite renderer, which the select, unselect and
 * customize-mode calls then toggle. Subclasses override the upgrade, fire and selection hooks and
 * must call base.Awake before they use transform.
 */
using UnityEngine;

public class PlanetObject : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    public Transform customizeCheck;
    public ETURRET myTurretType;
    [HideInInspector]
    public SpriteRenderer[] spriteRenderers;
    bool isCustomizeMode;
    public float damage = 10;

    public virtual void Awake()
    {
        transform = GetComponent<Transform>();
        customizeCheck = transform.FindChild("CustomizeCheck");
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }

    public void CustomizeModeOn()
    {
        isCustomizeMode = true;
        // The CustomizeCheck child is optional; when it is missing, only the marker toggle is
        // skipped.
        if (customizeCheck)
            customizeCheck.gameObject.SetActive(true);
    }

    public void CustomizeModeOff()
    {
        isCustomizeMode = false;
        if (customizeCheck)
            customizeCheck.gameObject.SetActive(false);
        foreach (var sr in spriteRenderers)
        {
            sr.enabled = true;
        }
    }

    public void SelectThis()
    {
        // Selecting hides all cached sprites, and UnSelectThis and CustomizeModeOff show them
        // again. Renderers added after Awake are not in the array.
        foreach(var sr in spriteRenderers)
        {
            sr.enabled = false;
        }

        SelectThisAdd();
    }

    public void UnSelectThis()
    {
        foreach (var sr in spriteRenderers)
        {
            sr.enabled = true;
        }

        UnSelectThisAdd();
    }

    protected virtual void SelectThisAdd()
    {

    }
    protected virtual void UnSelectThisAdd()
    {

    }

    public virtual void Upgrade()
    {

    }

    public virtual void FireStart()
    {

    }

    public virtual void FireStop()
    {

    }
}
