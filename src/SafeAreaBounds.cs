/*
 * Shrinks this RectTransform's anchors into the device safe area once, in Awake, by turning
 * Screen.safeArea pixels into 0–1 screen fractions and clamping the existing anchors into them.
 */
using UnityEngine;
 
public class SafeAreaBounds : MonoBehaviour
{
		RectTransform target;
		void Awake ()
		{
				target = GetComponent<RectTransform> ();
				ApplySafeArea ();
		}
 
		void ApplySafeArea ()
		{
				Rect safeArea = Screen.safeArea;
				Vector2 anchorMin = safeArea.position;
				Vector2 anchorMax = safeArea.position + safeArea.size;
				anchorMin.x /= Screen.width;
				anchorMin.y /= Screen.height;
				anchorMax.x /= Screen.width;
				anchorMax.y /= Screen.height;

				// For example, a safe area spanning y 100 to 1900 on a 2000-pixel screen gives
				// 0.05 to 0.95, so an anchor y of 0 becomes 0.05.
				target.anchorMin = new Vector2 (
					Mathf.Clamp (target.anchorMin.x, anchorMin.x, anchorMax.x),
					Mathf.Clamp (target.anchorMin.y, anchorMin.y, anchorMax.y)
				);

				target.anchorMax = new Vector2 (
					Mathf.Clamp (target.anchorMax.x, anchorMin.x, anchorMax.x),
					Mathf.Clamp (target.anchorMax.y, anchorMin.y, anchorMax.y)
				);
		}
}
