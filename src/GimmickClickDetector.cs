/*
 * Logs drag, end-drag and pointer-down events on its object to the console in red, showing which
 * gestures reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GimmickClickDetector : MonoBehaviour
{
    [SerializeField]
    public void Start()
    {

        // Needs an EventTrigger on the same object, because the entries are added to that
        // component's list.
        EventTrigger trigger = gameObject.GetComponent<EventTrigger>();

        // Each entry pairs one event type with a callback. Adding it to trigger.triggers registers
        // it next to any entries set up in the inspector.
        EventTrigger.Entry dragEntry = new EventTrigger.Entry();
        dragEntry.eventID = EventTriggerType.Drag;
        dragEntry.callback.AddListener(OnDrag);
        trigger.triggers.Add(dragEntry);

        EventTrigger.Entry endDragEntry = new EventTrigger.Entry();
        endDragEntry.eventID = EventTriggerType.EndDrag;
        endDragEntry.callback.AddListener(OnEndDrag);
        trigger.triggers.Add(endDragEntry);

        EventTrigger.Entry pointerDownEntry = new EventTrigger.Entry();
        pointerDownEntry.eventID = EventTriggerType.PointerDown;
        pointerDownEntry.callback.AddListener(OnPointerDown);
        trigger.triggers.Add(pointerDownEntry);
    }

    public void OnDrag(BaseEventData eventData)
    {
        Debug.Log("<color=red>GimmickClickDetector:OnDrag</color>");
    }

    public void OnEndDrag(BaseEventData eventData)
    {
        Debug.Log("<color=red>GimmickClickDetector:OnEndDrag</color>");
    }

    public void OnPointerDown(BaseEventData eventData)
    {
        Debug.Log("<color=red>GimmickClickDetector:OnPointerDown</color>");
    }
}
