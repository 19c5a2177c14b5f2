using UnityEngine;

/// <summary>
/// Marks a room object that switches its look by a tween. Nothing in the game starts such a tween
/// yet, so iTweenMoving stays false and an object action on it is never held back.
/// </summary>
public class ObjectSwitcher : MonoBehaviour {

	public bool iTweenMoving { get; private set; }
}
