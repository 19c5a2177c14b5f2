using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace zTap
{
	/// <summary>
	/// Reads the mouse / single touch each frame, fills a GestureInfo and hands it to every active
	/// InputGesture in the gestures list, lowest Order first, when its IsGestureProcess allows.
	/// Down on press, drag each held frame once the pointer left the down position by more than
	/// dragThreshold pixels, up on release, and flick after up when a drag was released faster
	/// than flickSpeed pixels per second.
	/// </summary>
	public class GestureDispatcher : MonoBehaviour
	{
		// InputGesture を実装したコンポーネント（インスペクターで設定）
		public List<MonoBehaviour> gestures = new List<MonoBehaviour>();

		public float dragThreshold = 10f;
		public float flickSpeed = 1000f;

		private GestureInfo info = null;
		private Vector3 downPosition;

		void Update()
		{
			Vector3 position = Input.mousePosition;

			if (Input.GetMouseButtonDown(0))
			{
				info = new GestureInfo();
				info.TouchId = 0;
				info.IsDown = true;
				downPosition = position;
				Move(position);
				Dispatch(0);
			}
			else if (info != null && Input.GetMouseButton(0))
			{
				info.IsDown = false;
				Move(position);
				if (!info.IsDrag && IsLongerThan(info.DragDistance, dragThreshold))
				{
					info.IsDrag = true;
				}
				if (info.IsDrag)
				{
					Dispatch(1);
				}
			}

			if (info != null && Input.GetMouseButtonUp(0))
			{
				// A flick is a drag released fast: the last held frame or the release frame
				// moved more than flickSpeed pixels per second.
				bool flick = IsFast(info);
				info.IsDown = false;
				Move(position);
				info.IsUp = true;
				flick = info.IsDrag && (flick || IsFast(info));
				Dispatch(2);
				if (flick)
				{
					Dispatch(3);
				}
				info = null;
			}
		}

		private void Move(Vector3 position)
		{
			info.DeltaPosition = info.IsDown ? new Vector3(0f, 0f, 0f) : position - info.ScreenPosition;
			info.DragDistance = position - downPosition;
			info.ScreenPosition = position;
			info.DeltaTime = Time.deltaTime;
		}

		private bool IsFast(GestureInfo gesture)
		{
			return gesture.DeltaTime > 0 && IsLongerThan(gesture.DeltaPosition, flickSpeed * (float)gesture.DeltaTime);
		}

		private static bool IsLongerThan(Vector3 v, float length)
		{
			return v.x * v.x + v.y * v.y > length * length;
		}

		// 0: down, 1: drag, 2: up, 3: flick
		private void Dispatch(int phase)
		{
			List<InputGesture> targets = new List<InputGesture>();
			foreach (MonoBehaviour behaviour in gestures)
			{
				InputGesture gesture = behaviour as InputGesture;
				if (behaviour != null && gesture != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					targets.Add(gesture);
				}
			}
			// OrderBy keeps list order for an equal Order.
			foreach (InputGesture gesture in targets.OrderBy(g => g.Order))
			{
				if (!gesture.IsGestureProcess(info))
				{
					continue;
				}
				switch (phase)
				{
					case 0:
						gesture.OnGestureDown(info);
						break;
					case 1:
						gesture.OnGestureDrag(info);
						break;
					case 2:
						gesture.OnGestureUp(info);
						break;
					default:
						gesture.OnGestureFlick(info);
						break;
				}
			}
		}
	}
}
