/*
 * A tail segment that trails its parent segment and switches its PlanetObjects' fire on or off.
 */
using UnityEngine;
using System.Collections;

public class EnemyTail : EnemySnake
{
    public EnemySnake myParent;
    [HideInInspector]
    public SpriteRenderer spriteRenderer;
    private Transform myParentModelTrans;
    protected override void Awake()
    {
        base.Awake();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }
    private void OnEnable() 
    {
        radius = 1f;
        StartCoroutine(OnEnableNextFrame());
    }
    /// <summary>
    /// Waits a frame because AddTail sets myParent only after Instantiate has already run OnEnable.
    /// </summary>
    IEnumerator OnEnableNextFrame()
    {
        yield return null;
        if(myParent) myParentModelTrans = myParent.transform.FindChild("Model");
        else Debug.Log("myParent is NULL");
    }
    public void FireStart()
    {
        foreach(var obj in planetObjs) obj.FireStart();
    }
    public void FireStop()
    {
        foreach(var obj in planetObjs) obj.FireStop();
    }
    public void Move()
    {
        prevPos = transform.position;
        // Moves halfway toward the parent's pre-move position.
        transform.position = Vector3.Lerp(transform.position, myParent.prevPos, 0.5f);
        transform.up = myParent.transform.position - transform.position;
    }
    /// <summary>
    /// Keeps at least 2 × radius from the parent. At radius 1 and distance 1.5, it is pushed 0.5
    /// further away.
    /// </summary>
    public void RePosition()
    {
        Vector3 dir = myParent.transform.position - transform.position; 
        float dist = dir.magnitude;
        if(dist < (radius * 2f))
        {
            transform.position += -dir.normalized * ((radius * 2f) - dist);
        }
    }
}
