/*
 * Spins the object around Z by rotatePerSec degrees per second, scaled by frame time, while
 * isRotate is set. The default is one full turn per second. Stop tweens the rotation back to
 * identity over 0.5 s with an OutBack ease and turns the spin off.
 */
using UnityEngine;
using DG.Tweening;
public class RotateZ : MonoBehaviour
{
	[HideInInspector]
	public Transform transform;

	public float			rotatePerSec		= -360.0f;
	public bool		isRotate		= false;

	void Awake()
	{
		transform = GetComponent<Transform> ();
	}

	void Update()
	{
		if (isRotate == false) return;

		transform.Rotate(0, 0, rotatePerSec * Time.deltaTime);
	}

	public void Stop()
	{
		transform.DORotateQuaternion (Quaternion.identity, 0.5f).SetEase (Ease.OutBack);
		isRotate = false;
	}
}
