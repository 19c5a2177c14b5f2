/*
 * Static helpers for coroutines that tween a transform's scale, a sprite's colour, a light's range
 * or an image's colour frame by frame, plus two small colour and size helpers. Each tween must be
 * started with StartCoroutine and yields once per frame until its progress reaches 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public static class Tools
{
    public static IEnumerator ChangeScale(Transform obj, Vector3 desireScale, float duration)
    {
        // スケールチェンジ
        Vector3 startScale = obj.localScale;
        // Progress i grows by deltaTime/duration each frame, so 0.5 s at 60 fps ends after about
        // 30 frames. Lerp clamps, so the last frame lands exactly on desireScale.
        float scale = 1 / duration;      //倍率？
        for (float i = 0; i < 1; )
        {
            i += Time.deltaTime * scale;
            obj.localScale = Vector3.Lerp(startScale, desireScale, i);
            yield return null;
        }
    }

    public static IEnumerator ChangeSpriteColor(SpriteRenderer target, float duration, Color color)
    {
        float timeElapsed = 0;
        Color startColor = target.color;

        // A duration of 0 or less skips the loop and leaves the colour as it was.
        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            target.color = Color.Lerp(startColor, color, timeElapsed / duration);
            yield return null;
        }
    }

    /// <summary>
    /// The tween begins from startRange, not from the light's current range.
    /// </summary>
    public static IEnumerator ChangeLightRange(Light light, float startRange, float desireRange ,float duration)
    {
        // 倍率
        var scale = 1f / duration;

        for (var i = 0f; i < 1;)
        {
            i += Time.deltaTime * scale;
            light.range = Mathf.Lerp(startRange, desireRange, i);
            yield return null;
        }
    }

    public static IEnumerator ColorSmoothBlink(Image target, int blinkQTY, float duration, Color colorStart, Color colorEnd)
    {
        var scale = 1f / duration;
        var i = 0f;

        for (int j = 0; j < blinkQTY; j++)
        {
            if (target.gameObject.activeInHierarchy == false)
            {
                break;
            }

            // Each pass fades toward whichever end colour the image currently equals, so the
            // passes alternate. A colour matching neither end only waits a frame, and deactivating
            // the object ends the loop.
            if (target.color == colorStart)
            {
                i = 0f;
                while (i < 1)
                {
                    i += Time.deltaTime * scale;
                    target.color = Color.Lerp(colorStart, colorEnd, i);
                    yield return null;
                }
            }
            else if (target.color == colorEnd)
            {
                i = 0f;
                while (i < 1)
                {
                    i += Time.deltaTime * scale;
                    target.color = Color.Lerp(colorEnd, colorStart, i);
                    yield return null;
                }
            }

            yield return null;
        }
    }

    public static Color GetColorTransparent(Color color,float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }
    /// <summary>
    /// Multiplies the sprite's bounds by the local scale. The object needs a SpriteRenderer with a
    /// sprite, or this throws.
    /// </summary>
    public static Vector2 TrueSize(Transform obj)
    {
        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
        float w = sr.sprite.bounds.size.x * obj.localScale.x;
        float h = sr.sprite.bounds.size.y * obj.localScale.y;
        return new Vector2(w, h);
    }
}
