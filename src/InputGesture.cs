/*
 * Contract for a gesture handler: an Order value, a process check, and four callbacks.
 */
using UnityEngine;

public interface InputGesture
{
	int Order { get; }
	bool IsGestureProcess(GestureInfo info);
	void OnGestureDown(GestureInfo info);
	void OnGestureUp(GestureInfo info);
	void OnGestureDrag(GestureInfo info);
	void OnGestureFlick(GestureInfo info);
}
