using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Logs drag and pointer-down events on a gimmick for debugging. It requires an EventTrigger on the
/// same object.
/// </summary>
public class GimmickClickDetector : MonoBehaviour
{
    [SerializeField]
    public void Start()
    {

        // GetComponent returns null if there is no EventTrigger, and the next Add would then
        // throw.
        EventTrigger trigger = gameObject.GetComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Drag;
        entry.callback.AddListener(OnDrag);
        // Entries are appended, so any triggers already set up in the inspector are kept.
        trigger.triggers.Add(entry);

        EventTrigger.Entry entry2 = new EventTrigger.Entry();
        entry2.eventID = EventTriggerType.EndDrag;
        entry2.callback.AddListener(OnEndDrag);
        trigger.triggers.Add(entry2);

        EventTrigger.Entry entry3 = new EventTrigger.Entry();
        entry3.eventID = EventTriggerType.PointerDown;
        entry3.callback.AddListener(OnPointerDown);
        trigger.triggers.Add(entry3);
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
