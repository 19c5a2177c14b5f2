using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fades an event object (a door, a room background, a linked object) with its children. A faded
/// out object ends inactive, as the room refresh leaves a saved one; FadeIn shows it again.
/// </summary>
public class EventFader : MonoBehaviour {

	// FadeIn は FadeOut と同じ1秒
	private const float FADE_IN_TIME = 1f;

	/// <summary>
	/// Fades to transparent over time seconds. Each bool/axis/distance triple, when its bool is
	/// true, moves the object that far along "x", "y" or "z" during the fade; isLocal moves it in
	/// local instead of world space.
	/// </summary>
	public void FadeOut(bool isLocal, float time, bool move1, string axis1, float distance1 = 0f, bool move2 = false, string axis2 = "x", float distance2 = 0f) {
		Vector3 offset = new Vector3(0f, 0f, 0f);
		if (move1) {
			offset += AxisVector(axis1) * distance1;
		}
		if (move2) {
			offset += AxisVector(axis2) * distance2;
		}
		StartCoroutine(Fade(1f, 0f, time, isLocal, move1 || move2, offset));
	}

	public void FadeIn() {
		this.gameObject.SetActive(true);
		StartCoroutine(Fade(0f, 1f, FADE_IN_TIME, false, false, new Vector3(0f, 0f, 0f)));
	}

	private IEnumerator Fade(float fromAlpha, float toAlpha, float time, bool isLocal, bool move, Vector3 offset) {
		List<SpriteRenderer> sprites = new List<SpriteRenderer>();
		List<Image> images = new List<Image>();
		CollectRenderers(this.transform, sprites, images);
		Vector3 start = isLocal ? this.transform.localPosition : this.transform.position;

		float timeElapsed = 0f;
		while (true) {
			float rate = time > 0f ? Mathf.Clamp01(timeElapsed / time) : 1f;
			SetAlpha(sprites, images, Mathf.Lerp(fromAlpha, toAlpha, rate));
			if (move) {
				MoveTo(this.transform, isLocal, start + offset * rate);
			}
			if (rate >= 1f) {
				break;
			}
			yield return null;
			timeElapsed += Time.deltaTime;
		}

		if (toAlpha <= 0f) {
			this.gameObject.SetActive(false);
		}
	}

	// 自分と子孫の SpriteRenderer / Image を集める
	public static void CollectRenderers(Transform target, List<SpriteRenderer> sprites, List<Image> images) {
		SpriteRenderer sprite = target.GetComponent<SpriteRenderer>();
		if (sprite != null) {
			sprites.Add(sprite);
		}
		Image image = target.GetComponent<Image>();
		if (image != null) {
			images.Add(image);
		}
		foreach (Transform child in target) {
			CollectRenderers(child, sprites, images);
		}
	}

	public static void SetAlpha(List<SpriteRenderer> sprites, List<Image> images, float alpha) {
		foreach (SpriteRenderer sprite in sprites) {
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
		}
		foreach (Image image in images) {
			image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
		}
	}

	public static void MoveTo(Transform target, bool isLocal, Vector3 position) {
		if (isLocal) {
			target.localPosition = position;
		} else {
			target.position = position;
		}
	}

	// "x" / "y" / "z" の単位ベクトル
	public static Vector3 AxisVector(string axis) {
		switch (axis) {
			case "x":
				return new Vector3(1f, 0f, 0f);
			case "y":
				return new Vector3(0f, 1f, 0f);
			case "z":
				return new Vector3(0f, 0f, 1f);
			default:
				return new Vector3(0f, 0f, 0f);
		}
	}
}
