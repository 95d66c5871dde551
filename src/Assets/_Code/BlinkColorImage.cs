/*
 * Blinks an Image's colour between targetColor and originalColor in a coroutine that runs while
 * the object is enabled, using scaled time. Each fade lasts blinkIntervalTime and is followed by a
 * pause of blinkStopTime. The image is looked up on this object first, then on its children.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BlinkColorImage : MonoBehaviour {
	
	Image myImage;
	public float blinkIntervalTime = 0.7f;
	public float blinkStopTime = 0.2f;
	float blinkTotalTime;
	public Color originalColor = Color.white;
	public Color targetColor = Color.white;
	
	bool visibleOn = false;
	void Awake(){
		this.myImage = this.GetComponent<Image>();
		if (this.myImage == null) {
			this.myImage = this.GetComponentInChildren<Image>();
		}
	}
	
	void OnEnable(){
		StartCoroutine("BlinkCoroutine");
	}
	
	void OnDisable(){
		// Only the coroutine stops. blinkTotalTime and visibleOn are kept, so re-enabling resumes
		// partway through a cycle.
		StopCoroutine("BlinkCoroutine");
	}
	
	IEnumerator BlinkCoroutine ()
	{
		Color newColor = Color.white;

		WaitForSeconds wait = new WaitForSeconds (this.blinkStopTime);
		if (this.myImage != null) {
			newColor = this.myImage.color;
		}
		while (true) {
			// Uses scaled time, so a timeScale of 0 freezes the blink.
			this.blinkTotalTime += Time.deltaTime;
			float ratio = Mathf.Clamp01 (this.blinkTotalTime / this.blinkIntervalTime);
			Color toColor;
			Color fromColor;
			
			if (visibleOn == false) {
				toColor = originalColor;
				fromColor = targetColor;
			} else 
			{
				toColor = targetColor;
				fromColor = originalColor;
			}
			
			newColor = Color.Lerp (fromColor, toColor, ratio);
			if (this.myImage != null) {
				this.myImage.color = newColor;
			}
			// When the timer reaches the interval, it resets to 0, the fade direction flips, and
			// the blink pauses.
			if (this.blinkTotalTime >= this.blinkIntervalTime) {
				this.blinkTotalTime = 0;
				visibleOn = !visibleOn;
				
				yield return wait;
			}
			
			yield return null;
		}
	}
}
