/*
 * Scales the sprite to fill the main orthographic camera's view, once at start and, while
 * ExecuteOnUpdate is set, on every physics step.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AutoStretchSprite : MonoBehaviour {

	public bool KeepAspectRatio = true;
	public bool ExecuteOnUpdate = true;
	
	void Start() {
		Resize(KeepAspectRatio);
	}

	void FixedUpdate() {
		if (ExecuteOnUpdate) {
			Resize(KeepAspectRatio);
		}
	}

	void Resize(bool keepAspect = false) {
		var sr = GetComponent<SpriteRenderer>();
		transform.localScale = Vector3.one;
	
		var width = sr.sprite.bounds.size.x;
		var height = sr.sprite.bounds.size.y;
	
		var worldScreenHeight = Camera.main.orthographicSize * 2;
		var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		var scale = Vector3.one;

		if (keepAspect){
			// Keeping aspect takes the larger ratio so the sprite covers the view: size 5 on a
			// 1920x1080 screen gives a 17.78 by 10 view, so a 10 by 10 sprite scales by 1.778 and
			// is cropped vertically.
			if(worldScreenWidth / width > worldScreenHeight / height) {
				scale.x = worldScreenWidth / width;
				scale.y = scale.x;
			} else {
				scale.y = worldScreenHeight / height;
				scale.x = scale.y;
			}
		} else {
			scale.x = worldScreenWidth / width;
			scale.y = worldScreenHeight / height;
		}

		transform.localScale = scale;
	}
}
