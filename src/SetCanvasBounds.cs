/*
 * Each frame, sets the panel's anchors to the area from GetSafeArea as 0–1 screen fractions,
 * redoing it only when that area changes; GetSafeArea returns the whole screen, so anchors become
 * (0,0) to (1,1).
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
	public RectTransform canvas;
	public RectTransform panel;

	/// <summary>
	/// A zero rect makes the first Update apply.
	/// </summary>
	Rect lastSafeArea = new Rect (0, 0, 0, 0);

	Rect GetSafeArea ()
	{
		float x = 0;
		float y = 0;

		float width = Screen.width;
		float height = Screen.height;
		return new Rect(x, y, width, height);
	}

	void Start ()
	{
	}

	void ApplySafeArea (Rect area)
	{

		Vector2 anchorMin = area.position;
		Vector2 anchorMax = area.position + area.size;


		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;

		panel.anchorMin = anchorMin;
		panel.anchorMax = anchorMax;

		lastSafeArea = area;
	}

	void Update ()
	{
		Rect safeArea = GetSafeArea ();
		if (safeArea != lastSafeArea) {
			ApplySafeArea (safeArea);
		}
	}
}
