/*
 * Holds the world rotation at identity by resetting it in LateUpdate, after any rotation applied
 * during Update.
 */
using UnityEngine;
using DG.Tweening;

public class RotateZZero : MonoBehaviour 
{
	[HideInInspector]
	public Transform transform;
	
	void Awake()
	{
		transform = GetComponent<Transform> ();
	}
	
	void LateUpdate()
	{
		transform.rotation = Quaternion.identity;
	}
}
