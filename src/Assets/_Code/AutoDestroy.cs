/*
 * Destroys its GameObject duration seconds after each time it is enabled.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	public float duration = 0.6f;

	void OnEnable()
	{
		this.Invoke ("Die", duration);
	}

	void Die()
	{
		Destroy (this.gameObject);
	}
}
