using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the full-screen image on fadeDialog1. Fade out darkens the screen (alpha to 1) and fade
/// in clears it (alpha to 0). The image is enabled while it is not clear, so it catches taps
/// during a fade; once clear it is disabled and taps reach the room again.
/// </summary>
public class FadeController : MonoBehaviour {

	// 通常のフェード時間（サブルームへの移動が 0.3 秒後に切り替わるので、それまでに暗くなる）
	public float fadeTime = 0.3f;
	// ゆっくりのフェード時間
	public float slowFadeTime = 2.0f;

	private bool fading = false;
	private float fromAlpha;
	private float toAlpha;
	private float duration;
	private float timeElapsed;
	// フェードアウト後にフェードインする
	private bool fadeInAfterOut = false;

	public void StartFadeIn() {
		StartFade(0f, fadeTime, false);
	}

	public void StartFadeOut() {
		StartFade(1f, fadeTime, false);
	}

	public void StartFadeOutIn() {
		StartFade(1f, fadeTime, true);
	}

	public void StartFadeInImmediately() {
		StartFade(0f, 0f, false);
	}

	public void StartFadeOutImmediately() {
		StartFade(1f, 0f, false);
	}

	public void StartFadeInSlowly() {
		StartFade(0f, slowFadeTime, false);
	}

	public void StartFadeOutSlowly() {
		StartFade(1f, slowFadeTime, false);
	}

	// A new fade starts from the alpha the image has now, so it takes over a running one.
	private void StartFade(float alpha, float time, bool inAfterOut) {
		Image image = GetComponent<Image>();
		image.enabled = true;
		fromAlpha = image.color.a;
		toAlpha = alpha;
		duration = time;
		timeElapsed = 0f;
		fadeInAfterOut = inAfterOut;
		fading = true;
		if (time <= 0f) {
			Step(image);
		}
	}

	void Update() {
		if (fading) {
			timeElapsed += Time.deltaTime;
			Step(GetComponent<Image>());
		}
	}

	private void Step(Image image) {
		float rate = duration > 0f ? Mathf.Clamp01(timeElapsed / duration) : 1f;
		image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.Lerp(fromAlpha, toAlpha, rate));
		if (rate < 1f) {
			return;
		}
		fading = false;
		if (fadeInAfterOut) {
			StartFade(0f, fadeTime, false);
		} else if (toAlpha <= 0f) {
			image.enabled = false;
		}
	}
}
