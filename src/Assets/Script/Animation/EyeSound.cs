/*
 * Plays the "boss_eye_open" sound effect through the shared AudioManager instance.
 */
using UnityEngine;

public class EyeSound : MonoBehaviour {

	public void EyeOpenSound()
	{
		AudioManager.Instance.PlaySFX ("boss_eye_open");
	}
}
