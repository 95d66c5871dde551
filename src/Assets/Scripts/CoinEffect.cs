/*
 * Destroys its own object once layer 0 of its Animator has played through, checked each frame by a
 * coroutine that starts on enable.
 */
using UnityEngine;
using System.Collections;

public class CoinEffect : MonoBehaviour {
	Animator anim;

	void Awake()
	{
		anim = GetComponent<Animator> ();
	}

	void OnEnable()
	{
		StartCoroutine (AnimCheck ());
	}

	IEnumerator AnimCheck()
	{
		// Skips one frame so the Animator has entered its state before the first read.
		yield return null;

		while (true) 
		{
			AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
			if(info.normalizedTime >= 1f)
			{
				Destroy (gameObject);
			}
			yield return null;
		}
	}
}
