using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks the item bar arrow's image while started. GameManager hides an arrow by setting its
/// alpha to 0 and shows it with 1; the blink scales whatever alpha the game set last, so a hidden
/// arrow stays hidden.
/// </summary>
public class ArrowBlinker : MonoBehaviour {

	// 点滅の周期（秒）と最も薄いときの割合
	public float blinkTime = 1.0f;
	public float minRate = 0.3f;

	private bool blinking = false;
	private float timeElapsed;
	private float baseAlpha;
	private float lastAlpha;

	public void startBlick() {
		Image image = GetComponent<Image>();
		baseAlpha = image.color.a;
		lastAlpha = baseAlpha;
		timeElapsed = 0f;
		blinking = true;
	}

	public void stopBlick() {
		if (blinking) {
			blinking = false;
			SetAlpha(CurrentBaseAlpha());
		}
	}

	void Update() {
		if (!blinking) {
			return;
		}
		timeElapsed += Time.deltaTime;
		// 1 → minRate → 1 の三角波
		float phase = (timeElapsed % blinkTime) / blinkTime;
		float rate = minRate + (1f - minRate) * Mathf.Abs(1f - 2f * phase);
		SetAlpha(CurrentBaseAlpha() * rate);
	}

	// The game wrote a new alpha since the last blink step when the image no longer holds ours.
	private float CurrentBaseAlpha() {
		float alpha = GetComponent<Image>().color.a;
		if (alpha != lastAlpha) {
			baseAlpha = alpha;
		}
		return baseAlpha;
	}

	private void SetAlpha(float alpha) {
		Image image = GetComponent<Image>();
		image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
		lastAlpha = image.color.a;
	}
}
