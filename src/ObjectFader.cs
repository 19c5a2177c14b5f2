using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Fades a room object out with iTween when an object action runs (open a drawer, a case, a
/// fridge). The object stays active, so the action can be tapped again; iTweenMoving is true
/// while the tween runs.
/// </summary>
public class ObjectFader : MonoBehaviour {

	public bool iTweenMoving { get; private set; }

	private List<SpriteRenderer> sprites = new List<SpriteRenderer>();
	private List<Image> images = new List<Image>();
	private bool fadeIsLocal;
	private bool fadeMove;
	private Vector3 fadeStart;
	private Vector3 fadeOffset;

	/// <summary>
	/// Same arguments as EventFader.FadeOut: isLocal, time in seconds, then two
	/// bool/axis/distance moves made during the fade.
	/// </summary>
	public void FadeOut(bool isLocal, float time, bool move1, string axis1, float distance1, bool move2, string axis2, float distance2) {
		sprites.Clear();
		images.Clear();
		EventFader.CollectRenderers(this.transform, sprites, images);
		fadeIsLocal = isLocal;
		fadeMove = move1 || move2;
		fadeStart = isLocal ? this.transform.localPosition : this.transform.position;
		fadeOffset = new Vector3(0f, 0f, 0f);
		if (move1) {
			fadeOffset += EventFader.AxisVector(axis1) * distance1;
		}
		if (move2) {
			fadeOffset += EventFader.AxisVector(axis2) * distance2;
		}

		iTweenMoving = true;
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0f,
			"to", 1f,
			"time", time,
			"onupdate", "OnFadeUpdate",
			"oncomplete", "OnFadeComplete",
			"oncompletetarget", this.gameObject
		));
	}

	private void OnFadeUpdate(float rate) {
		EventFader.SetAlpha(sprites, images, 1f - rate);
		if (fadeMove) {
			EventFader.MoveTo(this.transform, fadeIsLocal, fadeStart + fadeOffset * rate);
		}
	}

	private void OnFadeComplete() {
		iTweenMoving = false;
	}
}
