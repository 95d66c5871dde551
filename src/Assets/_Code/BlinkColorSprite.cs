/*
 * Flashes a SpriteRenderer's colour between targetColor and originalColor while the object is
 * enabled, using scaled time. With the defaults, the colour fades from red to white over 0.2 s,
 * holds for 0.05 s, fades back to red, and repeats. The renderer is taken from this object or,
 * failing that, from a child.
 */
using UnityEngine;
using System.Collections;

public class BlinkColorSprite : MonoBehaviour {
	
	SpriteRenderer mySprite;
	public float blinkIntervalTime = 0.2f;
	public float blinkStopTime = 0.05f;
	float blinkTotalTime;
	
	public Color originalColor = Color.white;
	public Color targetColor = Color.red;
	
	bool visibleOn = false;
	void Awake(){
		this.mySprite = this.GetComponent<SpriteRenderer>();
		if (this.mySprite == null) {
			this.mySprite = this.GetComponentInChildren<SpriteRenderer>();
		}
	}
	
	void OnEnable(){
		StartCoroutine("BlinkCoroutine");
	}
	
	void OnDisable(){
		StopCoroutine("BlinkCoroutine");
	}
	
	IEnumerator BlinkCoroutine ()
	{
		Color newColor = Color.white;
		
		WaitForSeconds wait = new WaitForSeconds (this.blinkStopTime);
		if (this.mySprite != null) {
			newColor = this.mySprite.color;
		}
		while (true) {
			this.blinkTotalTime += Time.deltaTime;
			// The ratio is clamped, so a long frame ends the fade exactly at toColor instead of
			// overshooting.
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
			if (this.mySprite != null) {
				this.mySprite.color = newColor;
			}
			if (this.blinkTotalTime >= this.blinkIntervalTime) {
				this.blinkTotalTime = 0;
				// Flipping visibleOn swaps the from and to colours for the next fade.
				visibleOn = !visibleOn;
				
				yield return wait;
			}
			
			yield return null;
		}
	}
}
