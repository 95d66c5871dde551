/*
 * Base for head and tail segments that caches Transform and child PlanetObjects and holds the
 * prevPos and radius used for following.
 */
using UnityEngine;

public class EnemySnake : MonoBehaviour 
{
    protected PlanetObject[] planetObjs;
    [HideInInspector]
    public Transform transform;
    public Vector3 prevPos { get; set; }
    public float radius { get; set; }
    protected virtual void Awake()
    {
        transform = GetComponent<Transform>();
        planetObjs = GetComponentsInChildren<PlanetObject>();
    }
}
