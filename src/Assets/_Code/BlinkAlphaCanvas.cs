/*
 * Fades a CanvasGroup's alpha back and forth between targetAlpha and originalAlpha in an endless
 * coroutine. It pauses for blinkStopTime after each fade and can use real time or scaled time.
 * Awake looks for the group on this object first, then on its children. The coroutine starts again
 * on every enable.
 */
using UnityEngine;
using System.Collections;

public class BlinkAlphaCanvas : MonoBehaviour {
	CanvasGroup canvasGroup;
	public float blinkIntervalTime = 0.7f;
	public float blinkStopTime = 0.2f;
	float blinkTotalTime;
	public bool isUnScaledTime = true;
	[Range(0,1)]
	public float originalAlpha = 1;
	[Range(0,1)]
	public float targetAlpha= 0;
	/// <summary>
	/// While false, the next fade runs from targetAlpha to originalAlpha, so the first fade always
	/// moves toward originalAlpha.
	/// </summary>
	bool visibleOn = false;
	
	void Awake(){
		this.canvasGroup = this.GetComponent<CanvasGroup> ();
		if (this.canvasGroup == null) {
			this.canvasGroup = GetComponentInChildren<CanvasGroup>();
		}
	}
	
	void OnEnable(){
		StartCoroutine("BlinkCoroutine");
	}
	
	IEnumerator BlinkCoroutine ()
	{
		float newAlpha = this.canvasGroup.alpha;
		object wait = null;
		if (this.isUnScaledTime) {
			wait = new WaitForSecondsRealtime (this.blinkStopTime);
		} else {
			wait = new WaitForSeconds (this.blinkStopTime);
		}
		while (true) {
			if (this.isUnScaledTime) {
				this.blinkTotalTime += Time.unscaledDeltaTime;
			} else {
				this.blinkTotalTime += Time.deltaTime;
			}
			// Example: with blinkIntervalTime 0.7, after 0.35 s the ratio is 0.5, so fading from 0
			// to 1 gives an alpha of 0.5.
			float ratio = Mathf.Clamp01 (this.blinkTotalTime / this.blinkIntervalTime);
			float toAlpha;
			float fromAlpha;
			
			if (visibleOn == false) {
				toAlpha = originalAlpha;
				fromAlpha = targetAlpha;
			} else 
			{
				toAlpha = targetAlpha;
				fromAlpha = originalAlpha;
			}
			
			newAlpha = Mathf.Lerp (fromAlpha, toAlpha, ratio);
			if (this.canvasGroup != null) {
				this.canvasGroup.alpha = newAlpha;
			}
			if (this.blinkTotalTime >= this.blinkIntervalTime) {
				this.blinkTotalTime = 0;
				visibleOn = !visibleOn;
				
				// After the pause, the null yield below adds one more frame before the next fade
				// begins.
				yield return wait;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Sets alpha to originalAlpha. If the coroutine is still running, its next step overwrites
	/// this value.
	/// </summary>
	public void Reset()
	{
		if (this.canvasGroup != null) {
			this.canvasGroup.alpha = this.originalAlpha;
		}
	}
}
