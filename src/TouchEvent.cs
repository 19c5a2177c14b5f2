/*
 * Inspector-editable data. EventItem bundles an event's type, ids, lock ids, sound name, message
 * type, message lists with an English variant and three linked objects, and TouchEvent keeps a
 * list of such items on a GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class EventItem
{
    public EventType eventType;
    public string eventId;
    public string eventIdSuffix;
    public string eventRequirementId;
    public string eventLockId;
    public List<string> eventLockIdList;
    public bool eventChecked;
    public string eventSeName;
    public int eventMessageType;
    public List<string> eventMessageList;
    public List<string> eventMessageListEN;
    public GameObject eventLinkedObject1;
    public GameObject eventLinkedObject2;
    public GameObject eventLinkedObject3;
}

public class TouchEvent : MonoBehaviour
{
    public List<EventItem> eventItemList = new List<EventItem>();
}
