/*
 * Fades this CanvasRenderer in over half a second, keeps it shown for showTimerMax seconds, then
 * fades it out; calling FadeIn while it is shown restarts that wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class Fader : MonoBehaviour {

	public float showTimerMax = 2.0f;
	private float showTimer = 0.0f;
	
	private bool fading = false;
	
	private CanvasRenderer canvas;
	
	public void Start() {	
		canvas = GetComponent<CanvasRenderer>();
		canvas.SetAlpha(0.0f);
	}
	
	public void OnEnable() {
		// Lowering the timer by two seconds lengthens the next showing to showTimerMax plus two,
		// unless a fade is already running, in which case FadeIn resets the timer to zero.
		showTimer -= 2.0f;

		FadeIn();
	}
	
	void Update() {
		if (!fading) { 
			return;
		}
			
		showTimer += Time.deltaTime;

		if (showTimer > showTimerMax) {
			fading = false;
			showTimer = 0.0f;
			StartCoroutine(FadeTo(0.0f, 0.5f));
		}
	}

	public void FadeIn() {
		if (fading) {
			showTimer = 0.0f;
			return;
		}
		
		StartCoroutine(FadeTo(1.0f, 0.5f));
		fading = true;
	}

	IEnumerator FadeTo(float aValue, float aTime) {
		if (canvas == null) { 
			yield return null;
		}
		
		float alpha = canvas.GetAlpha();
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime/aTime) {
			float newAlpha = Mathf.Lerp(alpha, aValue, t);
			canvas.SetAlpha (newAlpha);
			yield return null;
		}
		canvas.SetAlpha (aValue);
	}
}
