/*
 * Deactivates its GameObject duration seconds after each time it is enabled.
 */
using UnityEngine;

public class AutoInActive : MonoBehaviour
{
	public float duration = 0.6f;
	
	void OnEnable()
	{
		this.Invoke ("Inactive", duration);
	}
	
	void Inactive()
	{
		this.gameObject.SetActive(false);
	}
}
