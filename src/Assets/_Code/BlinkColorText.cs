/*
 * Blinks a UI Text's colour between targetColor and originalColor in a coroutine, using real or
 * scaled time. An Outline on the same object has its alpha kept equal to the text's alpha, so it
 * fades along with the text. Stop ends the blink and applies originalColor. Enabling the object
 * starts the blink again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BlinkColorText : MonoBehaviour {
	
	Text myText;
	public float blinkIntervalTime = 0.7f;
	public float blinkStopTime = 0.2f;
	float blinkTotalTime;
	public bool isUnScaledTime = true;
	public Color originalColor = Color.white;
	public Color targetColor = Color.white;
	Outline outline;
	bool visibleOn = false;
	void Awake(){
		this.myText = this.GetComponent<Text>();
		if (this.myText == null) {
			this.myText = this.GetComponentInChildren<Text>();
		}
		// The outline is looked up only on this object, not on its children.
		outline = GetComponent<Outline> ();
	}
	
	void OnEnable(){
		StartCoroutine("BlinkCoroutine");
	}
	
	IEnumerator BlinkCoroutine ()
	{
		Color newColor = Color.white;
		
		// WaitForSecondsRealtime ignores timeScale, so the pause still works while the game is
		// paused.
		object wait = null;

		if (this.isUnScaledTime) {
			wait = new WaitForSecondsRealtime (this.blinkStopTime);
		} else {
			wait = new WaitForSeconds (this.blinkStopTime);
		}
		if (this.myText != null) {
			newColor = this.myText.color;
		}

		while (true) {
			if (this.isUnScaledTime) {
				this.blinkTotalTime += Time.unscaledDeltaTime;
			} else {
				this.blinkTotalTime += Time.deltaTime;
			}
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
			if (this.myText != null) {
				this.myText.color = newColor;
			}

			// Only the outline's alpha follows the text. Its RGB stays as configured.
			if(outline)
			{
				Color outlineCol = outline.effectColor;
				outlineCol.a = newColor.a;
				outline.effectColor = outlineCol;
			}

			// The timer and direction are fields, so they carry over to the next enable.
			if (this.blinkTotalTime >= this.blinkIntervalTime) {
				this.blinkTotalTime = 0;
				visibleOn = !visibleOn;
				
				yield return wait;
			}
				
			yield return null;
		}
	}

	/// <summary>
	/// Applies originalColor and copies its alpha to the outline. A running coroutine would
	/// overwrite this on its next frame.
	/// </summary>
	public void Reset()
	{
		if (this.myText != null) {
			this.myText.color = this.originalColor;
		}
		
		if(outline)
		{
			Color outlineCol = outline.effectColor;
			outlineCol.a = this.myText.color.a;
			outline.effectColor = outlineCol;
		}
	}

	public void Stop()
	{
		// Stops every coroutine on this component before Reset, so the restored colour stays in
		// place.
		this.StopAllCoroutines ();
		Reset ();
	}
}
