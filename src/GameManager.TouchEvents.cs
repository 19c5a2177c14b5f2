/*
 * Decides what a touch on a room or popup area does. CheckAndGoTouchEvent walks the event items of
 * currentTouchEvent in order. It skips any item whose own id already reads true in
 * saveData.gameBoolDatas, or whose lock ids are neither flagged nor held as recorded action codes
 * in actionItems. It then dispatches by event type to item pickup, room moves, popup views,
 * numbered key-event handlers, object actions or messages, and stops after the first item that
 * reports success. Object actions toggle entries in actionItems, and those entries also satisfy
 * event locks. LOOK_SPARE and LOOK_GIMMICK store the touched area's children in
 * linkedBackgroundObjectForPopup and linkedBackgroundItemForPopup, which a later pickup reads to
 * flag and hide the matching background item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using SaveGameFree;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Handles one touch on rectTransform and returns goNextEvent. Items are tried in list order. A
    /// failing item leaves doneEvent false, so the following item gets its turn. With no event, a
    /// null list or an empty list, nothing runs and true is returned.
    /// </summary>
    bool CheckAndGoTouchEvent(RectTransform rectTransform)
    {
        // Stays true unless an unavailable area, a key-event handler or an object action clears
        // it. A KEY_EVENT item assigns its result rather than combining it, so it can set this
        // back to true after an earlier OBJECT_ACTION item cleared it.
        bool goNextEvent = true;

        if (currentTouchEvent != null && currentTouchEvent.eventItemList != null && currentTouchEvent.eventItemList.Count > 0)
        {
            bool doneEvent = false;
            for (int i = 0; i < currentTouchEvent.eventItemList.Count; i++)
            {
                // Checked at the top of each pass because the break statements inside the switch
                // below only leave the switch. The loop therefore ends here, on the pass after the
                // item that succeeded.
                if (doneEvent)
                {
                    break;
                }
                // Updated for every item examined. After the loop it holds the index of the last
                // item looked at, whether or not that item ran.
                currentTouchEventIndex = i;
                EventItem eventItem = currentTouchEvent.eventItemList[i];

                //条件をチェックする;
                bool canRunEvent = true;

                //条件1;
                if (eventItem != null)
                {
                    // Condition 1: an item whose own eventId already reads true in the save flags
                    // is skipped.
                    if (saveData.gameBoolDatas.TryGetValueEx(eventItem.eventId, false))
                    {
                        canRunEvent = false;
                    }
                    else
                    {
                        //条件2;
                        bool eventLocked = false;
                        // Condition 2: every non-null, non-empty lock id must be met, either by
                        // its save flag reading true or by a recorded action in actionItems with
                        // that actionCode. The first unmet id locks the item. Example: an item
                        // with lock list ["ac004"] and no saved ac004 flag can run only while an
                        // ac004 action is recorded. It locks again once a second touch removes
                        // that record.
                        for (int j = 0; j < eventItem.eventLockIdList.Count; j++)
                        {
                            if (eventLocked)
                            {
                                break;
                            }
                            string lockId = eventItem.eventLockIdList[j];
                            // Null or empty entries impose nothing, so a lock list made only of
                            // empty strings leaves the item runnable.
                            if (lockId != null && !lockId.Equals(string.Empty))
                            {
                                if (!saveData.gameBoolDatas.TryGetValueEx(lockId, false))
                                {
                                    bool existInActions = false;
                                    // A linear scan by actionCode. A match means the action is
                                    // currently in effect, which counts as meeting the lock.
                                    for (int l = 0; l < actionItems.Count; l++)
                                    {
                                        ActionItem thisActionItem = actionItems[l];
                                        if (thisActionItem.actionCode.Equals(lockId))
                                        {
                                            existInActions = true;
                                            break;
                                        }
                                    }
                                    if (!existInActions)
                                    {
                                        eventLocked = true;
                                    }
                                }
                            }
                        }
                        if (eventLocked)
                        {
                            canRunEvent = false;
                        }
                    }
                }
                else
                {
                    // A null entry in the list is skipped the same way as a finished one.
                    canRunEvent = false;
                }

                if (canRunEvent)
                {
                    //画面に対応しているかを必ず見る;
                    if (!CheckAvailableToTouch(SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId, rectTransform, eventItem))
                    {
                        // The area check only matters for these types. When it fails for one of
                        // them, this break leaves the for loop, not a switch, so no later item is
                        // tried and false is returned. KEY_EVENT and DISPLAY_MESSAGE are not in
                        // this list and run even when the check fails.
                        if (eventItem.eventType == EventType.GET_ITEM || eventItem.eventType == EventType.OBJECT_CHANGE_STATE || eventItem.eventType == EventType.MOVE_MAIN_ROOM
                            || eventItem.eventType == EventType.MOVE_SUB_ROOM || eventItem.eventType == EventType.LOOK_SPARE || eventItem.eventType == EventType.ITEM_CHANGE_STATE
                            || eventItem.eventType == EventType.ITEM_SYNTHESIZE || eventItem.eventType == EventType.ITEM_CHANGE_SELF
                            || eventItem.eventType == EventType.OBJECT_ACTION || eventItem.eventType == EventType.ITEM_DISASSEMBLE || eventItem.eventType == EventType.LOOK_GIMMICK)
                        {
                            goNextEvent = false;
                            break;
                        }
                    }

                    // Inside this switch, break only ends the case, and doneEvent decides whether
                    // the next item is tried. A type without a case leaves doneEvent false.
                    switch (eventItem.eventType)
                    {
                        case EventType.GET_ITEM:
                            // A pickup needs a child named Object that is active in the hierarchy.
                            // If the child is missing or hidden, nothing happens and doneEvent
                            // stays false.
                            Transform tfm = rectTransform.Find("Object");
                            if (tfm != null && tfm.gameObject.activeInHierarchy)
                            {
                                // The rest of the pickup runs only when AddKeyItem reports
                                // success: the item014 rule, the popup, hiding the object and the
                                // save flags.
                                doneEvent = AddKeyItem(eventItem.eventId, false, false);
                                if (doneEvent)
                                {
                                    // Rule for item014: picking it up sets ke040. Once ke006,
                                    // ke027 and ke040 all read true, item013 is removed from the
                                    // held items.
                                    if (eventItem.eventId.Equals("item014"))
                                    {
                                        saveData.gameBoolDatas.AddOrReplace("ke040", true);
                                        //魔女のチェストのキー、取った;
                                        if (saveData.gameBoolDatas.TryGetValueEx("ke006", false)
                                            && saveData.gameBoolDatas.TryGetValueEx("ke027", false)
                                            && saveData.gameBoolDatas.TryGetValueEx("ke040", false))
                                        {
                                            //そして完全のキー（wash basin）、取ったら;
                                            RemoveKeyItem("item013");
                                        }
                                    }
                                    // The popup area is opened and the picked object hidden before
                                    // the pickup is recorded as a save flag keyed on the names
                                    // below.
                                    OpenPopupArea();
                                    tfm.gameObject.SetActive(false);
                                    RoomItem currentRoomItem = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem;
                                    //roomIdでチェックしている間、roomIdの名前は短い時、親オブジェクトの名前にroomIdが存在してないかを見つける;
                                    if (!currentRoomItem.roomId.Equals(rectTransform.parent.parent.name))
                                    {
                                        // Runs when the grandparent's name differs from the
                                        // current room id. A one-character grandparent name
                                        // records nothing.
                                        if (rectTransform.parent.parent.name.Length == 1)
                                        {
                                        }
                                        else if (tfm.gameObject.GetComponent<SpriteRenderer>() != null)
                                        {
                                            // The sprite name is shortened when its last character
                                            // is a letter, that is, when the last character does
                                            // not match the negated class. Example: "vase03b"
                                            // becomes "vase03", while "vase03" ends in a digit,
                                            // matches, and stays whole.
                                            string spriteName = tfm.gameObject.GetComponent<SpriteRenderer>().sprite.name;
                                            if (!Regex.IsMatch(spriteName.Substring(spriteName.Length - 1), "[^a-zA-z]"))
                                            {
                                                spriteName = spriteName.Substring(0, spriteName.Length - 1);
                                            }
                                            // The key joins the grandparent name, the area name,
                                            // the child's name (Object, since it was found by that
                                            // name) and the shortened sprite name with single
                                            // spaces. Example: "R2 Shelf Object vase03". The
                                            // linked step below runs only when this key is not yet
                                            // true.
                                            if (!saveData.gameBoolDatas.TryGetValueEx(rectTransform.parent.parent.name + " " + rectTransform.gameObject.name + " " + tfm.gameObject.name + " " + spriteName, false))
                                            {
                                                //現在いた部屋に、他の部屋から拾ったアイテムを保存する;
                                                saveData.gameBoolDatas.AddOrReplace(rectTransform.parent.parent.name + " " + rectTransform.gameObject.name + " " + tfm.gameObject.name + " " + spriteName, true);
                                                // The linked Item is set in this file only by the
                                                // LOOK_SPARE and LOOK_GIMMICK cases. When one is
                                                // stored, the same pickup is also flagged under the
                                                // current room id, that Item's parent name, its own
                                                // name and the sprite name. The linked Item is then
                                                // hidden. With no link, only the first flag is
                                                // written.
                                                if (linkedBackgroundItemForPopup != null)
                                                {
                                                    if (!saveData.gameBoolDatas.TryGetValueEx(currentRoomItem.roomId + " " + linkedBackgroundItemForPopup.parent.gameObject.name + " " + linkedBackgroundItemForPopup.gameObject.name + " " + spriteName, false))
                                                    {
                                                        //現在いた部屋が1文字じゃない時;
                                                        saveData.gameBoolDatas.AddOrReplace(currentRoomItem.roomId + " " + linkedBackgroundItemForPopup.parent.gameObject.name + " " + linkedBackgroundItemForPopup.gameObject.name + " " + spriteName, true);
                                                        linkedBackgroundItemForPopup.gameObject.SetActive(false);
                                                    }
                                                }
                                            }
                                        }
                                        else if (tfm.gameObject.GetComponent<Image>() != null)
                                        {
                                            // Same steps as the SpriteRenderer branch, for UI
                                            // objects. SpriteRenderer is checked first, so an
                                            // object with both components uses the SpriteRenderer
                                            // path.
                                            string spriteName = tfm.gameObject.GetComponent<Image>().sprite.name;
                                            if (!Regex.IsMatch(spriteName.Substring(spriteName.Length - 1), "[^a-zA-z]"))
                                            {
                                                spriteName = spriteName.Substring(0, spriteName.Length - 1);
                                            }
                                            if (!saveData.gameBoolDatas.TryGetValueEx(rectTransform.parent.parent.name + " " + rectTransform.gameObject.name + " " + tfm.gameObject.name + " " + spriteName, false))
                                            {
                                                //現在いた部屋に、他の部屋から拾ったアイテムを保存する;
                                                saveData.gameBoolDatas.AddOrReplace(rectTransform.parent.parent.name + " " + rectTransform.gameObject.name + " " + tfm.gameObject.name + " " + spriteName, true);
                                                if (linkedBackgroundItemForPopup != null)
                                                {
                                                    if (!saveData.gameBoolDatas.TryGetValueEx(currentRoomItem.roomId + " " + linkedBackgroundItemForPopup.parent.gameObject.name + " " + linkedBackgroundItemForPopup.gameObject.name + " " + spriteName, false))
                                                    {
                                                        //現在いた部屋が1文字じゃない時;
                                                        saveData.gameBoolDatas.AddOrReplace(currentRoomItem.roomId + " " + linkedBackgroundItemForPopup.parent.gameObject.name + " " + linkedBackgroundItemForPopup.gameObject.name + " " + spriteName, true);
                                                        linkedBackgroundItemForPopup.gameObject.SetActive(false);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When the area belongs to the current room, the key uses
                                        // the room id and the full sprite name without shortening.
                                        // No linked background item is touched here.
                                        if (tfm.gameObject.GetComponent<SpriteRenderer>() != null)
                                        {
                                            if (!saveData.gameBoolDatas.TryGetValueEx(currentRoomItem.roomId + " " + rectTransform.gameObject.name + " " + tfm.gameObject.name + " " + tfm.gameObject.GetComponent<SpriteRenderer>().sprite.name, false))
                                            {
                                                saveData.gameBoolDatas.AddOrReplace(currentRoomItem.roomId + " " + rectTransform.gameObject.name + " " + tfm.gameObject.name + " " + tfm.gameObject.GetComponent<SpriteRenderer>().sprite.name, true);
                                            }
                                        }
                                        else if (tfm.gameObject.GetComponent<Image>() != null)
                                        {
                                            if (!saveData.gameBoolDatas.TryGetValueEx(currentRoomItem.roomId + " " + rectTransform.gameObject.name + " " + tfm.gameObject.name + " " + tfm.gameObject.GetComponent<Image>().sprite.name, false))
                                            {
                                                saveData.gameBoolDatas.AddOrReplace(currentRoomItem.roomId + " " + rectTransform.gameObject.name + " " + tfm.gameObject.name + " " + tfm.gameObject.GetComponent<Image>().sprite.name, true);
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case EventType.OBJECT_CHANGE_STATE:
                            // Success comes from the popup helper, which is given the requirement
                            // id and suffix rather than eventId.
                            doneEvent = ChangeStateOfObjectInPopupDialog2(eventItem.eventRequirementId, eventItem.eventIdSuffix);
                            break;

                        case EventType.MOVE_MAIN_ROOM:
                            // Room moves always count as done, so no later item in the list runs.
                            MoveMainRoom(eventItem.eventId);
                            doneEvent = true;
                            break;

                        case EventType.MOVE_SUB_ROOM:
                            MoveSubRoom(eventItem.eventId);
                            doneEvent = true;
                            break;

                        case EventType.LOOK_SPARE:
                            // Links to the touched area's Object and Item children are stored
                            // before the popup opens; either link may be null. A later GET_ITEM
                            // inside the popup reads the Item link to flag and hide this
                            // background copy. The popup is changed first and then prepared to
                            // open, and this case always counts as done.
                            linkedBackgroundObjectForPopup = rectTransform.Find("Object");
                            linkedBackgroundItemForPopup = rectTransform.Find("Item");
                            ChangeItemInPopupDialog2(eventItem.eventId);
                            PrepareOpenItemInPopupDialog2(eventItem.eventId);
                            doneEvent = true;
                            break;

                        case EventType.KEY_EVENT:
                            // The handler gets the Object child if there is one, otherwise the
                            // Item child, otherwise null. The Transform is tested through Unity's
                            // object truth check. The handler's result becomes goNextEvent, and
                            // the item counts as done whatever it returns.
                            Transform objectTransform = null;
                            if (rectTransform.Find("Object"))
                            {
                                objectTransform = rectTransform.Find("Object");
                            }
                            else if (rectTransform.Find("Item"))
                            {
                                objectTransform = rectTransform.Find("Item");
                            }
                            //特定工程のアイテムを登場する;
                            goNextEvent = CallKeyEvent(eventItem, objectTransform);
                            doneEvent = true;
                            break;

                        case EventType.ITEM_CHANGE_STATE:
                            // Receives the whole event item, unlike OBJECT_CHANGE_STATE, which
                            // passes only the requirement id and suffix.
                            doneEvent = ChangeStateOfItemInPopupDialog1(eventItem);
                            break;

                        case EventType.ITEM_SYNTHESIZE:
                            // The synthesis sound plays only when the synthesis helper reports
                            // success.
                            doneEvent = CheckAndSynthesizeItemInPopupDialog1();
                            if (doneEvent)
                            {
                                PlaySoundEffect("se_synthitem");
                            }
                            break;

                        case EventType.ITEM_CHANGE_SELF:
                            doneEvent = CheckAndChangeItemInPopupDialog1(eventItem.eventRequirementId, eventItem.eventId);
                            break;

                        case EventType.OBJECT_ACTION:
                            // goNextEvent is cleared before the action runs, so it stays false
                            // even when ObjectActionPlay declines. The Object and TouchPoint
                            // children are passed as object and collider. A declined action leaves
                            // doneEvent false, and the next item is tried.
                            goNextEvent = false;
                            doneEvent = ObjectActionPlay(eventItem, rectTransform.Find("Object"), rectTransform.Find("TouchPoint"));
                            break;

                        case EventType.ITEM_DISASSEMBLE:
                            // doneEvent reflects only the disassembly. With a non-empty suffix the
                            // item state change also runs, even when disassembly failed, and its
                            // result is ignored.
                            doneEvent = CheckAndDisassembleItemInPopupDialog1(eventItem.eventRequirementId);
                            if (!eventItem.eventIdSuffix.Equals(string.Empty))
                            {
                                ChangeStateOfItemInPopupDialog1(eventItem);
                            }
                            break;

                        case EventType.LOOK_GIMMICK:
                            // The same steps as LOOK_SPARE, but for the third popup dialog. Both
                            // cases write the same two link fields, so a later pickup sees
                            // whichever case ran last.
                            linkedBackgroundObjectForPopup = rectTransform.Find("Object");
                            linkedBackgroundItemForPopup = rectTransform.Find("Item");
                            ChangeItemInPopupDialog3(eventItem.eventId);
                            PrepareOpenItemInPopupDialog3(eventItem.eventId);
                            doneEvent = true;
                            break;

                        case EventType.DISPLAY_MESSAGE:
                            // The text follows the system language: Japanese uses
                            // eventMessageList, and any other language uses eventMessageListEN.
                            if (Application.systemLanguage.ToString() == "Japanese")
                            {
                                if (eventItem.eventMessageList != null && eventItem.eventMessageList.Count > 0)
                                {
                                    // A non-empty scripted list is shown as messages and counts as
                                    // done.
                                    CreateAndOpenMessages(eventItem.eventMessageType, eventItem.eventMessageList);
                                    doneEvent = true;
                                }
                                else
                                {
                                    // With no scripted messages, the object's own description is
                                    // shown instead. DisplayObjectMessage returns false on every
                                    // path, so the loop goes on to the next item even after a
                                    // message appears.
                                    doneEvent = DisplayObjectMessage(rectTransform);
                                }
                            }
                            else
                            {
                                if (eventItem.eventMessageListEN != null && eventItem.eventMessageListEN.Count > 0)
                                {
                                    CreateAndOpenMessages(eventItem.eventMessageType, eventItem.eventMessageListEN);
                                    doneEvent = true;
                                }
                                else
                                {
                                    doneEvent = DisplayObjectMessage(rectTransform);
                                }
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }
        // True when nothing stopped processing, including when no item ran at all.
        return goNextEvent;
    }

    /// <summary>
    /// Dispatches a KEY_EVENT to its numbered handler by eventId and inverts the handler's result:
    /// a handler returning true makes this return false. Some handlers also receive the event item,
    /// and ke035 and ke038 take no arguments. An id with no case, such as ke007 or ke021, runs
    /// nothing and returns true.
    /// </summary>
    bool CallKeyEvent(EventItem thisEventItem, Transform objectTransform)
    {
        bool goNextEvent = true;
        // Matching is exact string equality, so suffixed ids such as ke010 and ke010S reach
        // different handlers.
        switch (thisEventItem.eventId)
        {
            case "ke001":
                if (CallKeyEvent001(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke002":
                if (CallKeyEvent002(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke003":
                if (CallKeyEvent003(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke004":
                if (CallKeyEvent004(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke005":
                if (CallKeyEvent005(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke006":
                if (CallKeyEvent006(thisEventItem, objectTransform))
                {
                    //キャンドルを差し込む後の;
                    goNextEvent = false;
                }
                break;
            case "ke008":
                if (CallKeyEvent008(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke009":
                if (CallKeyEvent009(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke010":
                if (CallKeyEvent010(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke010S":
                if (CallKeyEvent010S(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke011":
                if (CallKeyEvent011(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke011S":
                if (CallKeyEvent011S(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke012":
                if (CallKeyEvent012(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke012S":
                if (CallKeyEvent012S(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke013":
                if (CallKeyEvent013(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke013S":
                if (CallKeyEvent013S(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke014":
                if (CallKeyEvent014(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke015":
                if (CallKeyEvent015(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke016":
                if (CallKeyEvent016(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke017":
                if (CallKeyEvent017(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke018A":
                if (CallKeyEvent018A(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke018B":
                if (CallKeyEvent018B(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke018C":
                if (CallKeyEvent018C(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke019A":
                if (CallKeyEvent019A(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke019B":
                if (CallKeyEvent019B(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke019C":
                if (CallKeyEvent019C(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke020A":
                if (CallKeyEvent020A(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke020B":
                if (CallKeyEvent020B(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke020C":
                if (CallKeyEvent020C(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke022":
                if (CallKeyEvent022(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke023":
                if (CallKeyEvent023(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke024":
                if (CallKeyEvent024(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke025":
                if (CallKeyEvent025(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke025S":
                if (CallKeyEvent025S(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke026":
                if (CallKeyEvent026(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke026S":
                if (CallKeyEvent026S(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke027":
                if (CallKeyEvent027(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke028":
                if (CallKeyEvent028(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke029":
                if (CallKeyEvent029(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke030":
                if (CallKeyEvent030(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke031":
                if (CallKeyEvent031(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke032":
                if (CallKeyEvent032(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke033":
                if (CallKeyEvent033(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke034":
                if (CallKeyEvent034(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke035": // ar001, ar002 call;
                if (CallKeyEvent035())
                {
                    goNextEvent = false;
                }
                break;
            case "ke036":
                if (CallKeyEvent036(thisEventItem, objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke037":
                if (CallKeyEvent037(objectTransform))
                {
                    goNextEvent = false;
                }
                break;
            case "ke038": // ar003 call;
                if (CallKeyEvent038())
                {
                    goNextEvent = false;
                }
                break;
            default:
                break;
        }
        return goNextEvent;
    }

    //ゲーム開発、ボタンクリックとオブジェクトクリックの効果を含んで、recordAction（本当の判断はObjectButtonClickLongの中）はアクションを記録するかどうか;

    bool ObjectActionPlay(EventItem thisEventItem, Transform actionObjectTransform, Transform actionColliderTransform)
    {
        // Toggles a recorded action for an object and collider pair, and returns true only when a
        // new record was added. A first touch records the pair with its world positions, then
        // plays the action's sound and its move or fade. A later touch on the same pair, when no
        // tween is running, removes the record and returns false. For ac012, the record is removed
        // and added again on every touch.
        bool doneEvent = false;
        // Nothing happens unless both transforms exist and the object is active in the hierarchy;
        // in that case false is returned.
        if (actionObjectTransform != null && actionColliderTransform != null && actionObjectTransform.gameObject.activeInHierarchy)
        {
            //アイテムをひつようとする;
            if (thisEventItem.eventRequirementId != null)
            {
                // Requirement check: with a non-empty eventRequirementId, a selected item whose
                // non-empty keyId differs ends the call with false. If no item is selected, or its
                // keyId is empty, the check passes.
                if (!thisEventItem.eventRequirementId.Equals(string.Empty))
                {
                    if (currentSelectedItem != null)
                    {
                        if (!currentSelectedItem.keyId.Equals(string.Empty))
                        {
                            if (!thisEventItem.eventRequirementId.Equals(currentSelectedItem.keyId))
                            {
                                return doneEvent;
                            }                            
                        }
                    }
                }
            }

            //チェックイベントを動けるかどうかを確認する;
            bool recordAction = true;

            //リストを初期化した後、ボタンを動いているかどうかを判断するできない、bug発生する状況、オブジェクトを動いている途中タッチしたら「まだactionNeedPosition、ホーム彼に戻っていない」でまたオブジェクトを動ける;
            if (actionItems != null && actionItems.Count > 0)
            {
                // The pair is matched by reference on both the object and the collider. After a
                // full loop with no match, existingActionItem still points at the last entry, so the
                // flag check is what decides.
                bool actionObjectAndActionTargetExist = false;
                ActionItem existingActionItem = null;
                for (int i = 0; i < actionItems.Count; i++)
                {
                    existingActionItem = actionItems[i];
                    if (existingActionItem.actionObject == actionObjectTransform.gameObject && existingActionItem.actionCollider == actionColliderTransform.gameObject)
                    {
                        actionObjectAndActionTargetExist = true;
                        break;
                    }
                }
                if (actionObjectAndActionTargetExist && existingActionItem != null)
                {
                    // For moved actions, the object and collider are put back to their saved world
                    // positions, the frame the forward move reads and writes.
                    if (existingActionItem.actionNeedPosition)
                    {
                        actionObjectTransform.position = new UnityEngine.Vector3(existingActionItem.actionDefaultObjectPosition.x, existingActionItem.actionDefaultObjectPosition.y, existingActionItem.actionDefaultObjectPosition.z);
                        actionColliderTransform.position = new UnityEngine.Vector3(existingActionItem.actionDefaultColliderPosition.x, existingActionItem.actionDefaultColliderPosition.y, existingActionItem.actionDefaultColliderPosition.z);
                    }

                    // Positions are restored before this check. A touch during a running tween
                    // therefore still snaps the pair back to its saved positions, but it keeps the
                    // record and adds nothing new.
                    if (actionObjectTransform.transform.GetComponent<ObjectFader>() != null && actionObjectTransform.transform.GetComponent<ObjectFader>().iTweenMoving)
                    {
                        recordAction = false;
                    }
                    else if (actionObjectTransform.transform.GetComponent<ObjectSwitcher>() != null && actionObjectTransform.transform.GetComponent<ObjectSwitcher>().iTweenMoving)
                    {
                        recordAction = false;
                    }
                    else
                    {
                        // With no tween running, the record is removed, which can lock again any
                        // event that uses this action code as a lock id. ac012 goes on to be
                        // recorded and moved again from the restored positions. Any other code
                        // ends here with false, which undoes the action.
                        RemoveActionItemFromId(existingActionItem.actionCode);
                        if (existingActionItem.actionCode.Equals("ac012"))
                        {
                            //ac012の特殊処理;
                            recordAction = true;
                        }
                        else
                        {
                            recordAction = false;
                        }
                    }
                }
            }

            // Reached on a first touch, when no pair matched, and when ac012 is recorded again.
            if (recordAction)
            {
                //アクションアイテムを入れる;
                ActionItem thisActionItem = new ActionItem();
                // Numbered from the count before adding, so when two records exist the new one
                // gets 3.
                thisActionItem.actionNumber = actionItems.Count + 1;
                thisActionItem.actionObject = actionObjectTransform.gameObject;
                thisActionItem.actionCollider = actionColliderTransform.gameObject;
                // World positions are saved here and restored later as world positions.
                thisActionItem.actionDefaultObjectPosition = new UnityEngine.Vector3(actionObjectTransform.position.x, actionObjectTransform.position.y, actionObjectTransform.position.z);
                thisActionItem.actionDefaultColliderPosition = new UnityEngine.Vector3(actionColliderTransform.position.x, actionColliderTransform.position.y, actionColliderTransform.position.z);
                thisActionItem.actionCode = thisEventItem.eventId;
                // The record is added before the switch, so the saved defaults are the positions
                // before the move. Example for ac001: an object at x = 2.0 is saved at 2.0 and
                // moved to 2.5, and the next touch restores 2.0.
                actionItems.Add(thisActionItem);

                switch (thisEventItem.eventId)
                {
                    case "ac001":
                        PlaySoundEffect("se_putstep");
                        thisActionItem.actionNeedPosition = true;
                        actionObjectTransform.position = new UnityEngine.Vector3(actionObjectTransform.position.x + 0.5f, actionObjectTransform.position.y, actionObjectTransform.position.z);
                        actionColliderTransform.position = new UnityEngine.Vector3(actionColliderTransform.position.x + 0.5f, actionColliderTransform.position.y, actionColliderTransform.position.z);
                        break;
                    case "ac002": // デスク3引き出しを開ける;
                        PlaySoundEffect("se_opendrawer");
                        thisActionItem.actionNeedPosition = false;
                        // Fade cases set actionNeedPosition to false, so a later touch only
                        // removes the record; this method does nothing to reverse the fade. Each
                        // fade case calls ObjectFader on the object directly and expects that
                        // component to be present.
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(true, 1.2f, false, string.Empty, 0f, false, "y", 0f);
                        break;
                    case "ac003": // 研究室書類ケースを開ける;
                        PlaySoundEffect("se_openbox1");
                        thisActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac004": // 冷蔵庫を開ける;
                        PlaySoundEffect("se_openbox1");
                        thisActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(true, 1.05f, true, "x", 80f, true, "y", 1.2f);
                        break;
                    case "ac005": // 研究室書類ケースを閉じる;
                        PlaySoundEffect("se_opendrawer");
                        thisActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac006": // 冷蔵庫を乗せる;
                        PlaySoundEffect("se_openbox1");
                        thisActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(true, 1.05f, true, "x", 80f, true, "y", 1.2f);
                        break;
                    case "ac007": // 広間キャビネットの1番の引き出しを開ける;
                        PlaySoundEffect("se_opendrawer");
                        thisActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac008":
                        PlaySoundEffect("se_openbox1");
                        thisActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac009":
                        PlaySoundEffect("se_openrefrige1");
                        thisActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac010":
                        PlaySoundEffect("se_cushion");
                        thisActionItem.actionNeedPosition = true;
                        // Lifts the pair by 1.2 in world y. The saved defaults bring it back down
                        // on the next touch.
                        actionObjectTransform.position = new UnityEngine.Vector3(actionObjectTransform.position.x, actionObjectTransform.position.y + 1.2f, actionObjectTransform.position.z);
                        actionColliderTransform.position = new UnityEngine.Vector3(actionColliderTransform.position.x, actionColliderTransform.position.y + 1.2f, actionColliderTransform.position.z);
                        break;
                    case "ac011"://部屋周りにかけている絵を退いて、また部屋にある扉を開ける - 廊下に繋ぐ扉;
                        PlaySoundEffect("se_openbox2");
                        thisActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac012"://果樹園にあるマントルを動かして、そして地下室への入り口を開ける;
                        PlaySoundEffect("se_putstep");
                        thisActionItem.actionNeedPosition = true;
                        // Shifts the pair by 2.5 in world x. Every later touch restores the pair
                        // and records it again, so it ends at the same place each time. Example:
                        // saved at x = 1.0, it moves to 3.5; the next touch restores 1.0 and moves
                        // it back to 3.5.
                        actionObjectTransform.position = new UnityEngine.Vector3(actionObjectTransform.position.x + 2.5f, actionObjectTransform.position.y, actionObjectTransform.position.z);
                        actionColliderTransform.position = new UnityEngine.Vector3(actionColliderTransform.position.x + 2.5f, actionColliderTransform.position.y, actionColliderTransform.position.z);
                        break;
                    case "ac013":
                        PlaySoundEffect("se_breakwall");
                        thisActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    // Codes without a case are still recorded and count as done, with no sound or
                    // movement.
                    default:
                        break;
                }
                // Set only on the path where a record was added.
                doneEvent = true;
            }
        }
        return doneEvent;
    }

    /// <summary>
    /// Shows the description of the area's Object child in a message popup. The ObjectItem is
    /// looked up by the sprite name minus its last character first, then by the full name. Image is
    /// tried before SpriteRenderer. Example: sprite "lamp02a" tries "lamp02" and falls back to
    /// "lamp02a".
    /// </summary>
    bool DisplayObjectMessage(Transform rectTransform)
    {
        //、ゲーム開発、オブジェクトのメッセージを表示;
        //オブジェクトだけが説明を持っている;
        Transform objectChild = null;
        // Only a child named Object is examined, so an area with just an Item child shows nothing.
        if (rectTransform.Find("Object"))
        {
            objectChild = rectTransform.Find("Object");
        }
        if (objectChild != null)
        {
            ObjectItem objectItem = null;
            if (objectChild.GetComponent<Image>() != null)
            {
                // When both names exist in ObjectItems, the shortened name wins.
                if (ObjectItems.GetObjectItemFromId(objectChild.GetComponent<Image>().sprite.name.Substring(0, objectChild.GetComponent<Image>().sprite.name.Length - 1)) != null)
                {
                    objectItem = ObjectItems.GetObjectItemFromId(objectChild.GetComponent<Image>().sprite.name.Substring(0, objectChild.GetComponent<Image>().sprite.name.Length - 1));
                }
                else if (ObjectItems.GetObjectItemFromId(objectChild.GetComponent<Image>().sprite.name) != null)
                {
                    objectItem = ObjectItems.GetObjectItemFromId(objectChild.GetComponent<Image>().sprite.name);
                }
            }
            else if (objectChild.GetComponent<SpriteRenderer>() != null)
            {
                if (ObjectItems.GetObjectItemFromId(objectChild.GetComponent<SpriteRenderer>().sprite.name.Substring(0, objectChild.GetComponent<SpriteRenderer>().sprite.name.Length - 1)) != null)
                {
                    objectItem = ObjectItems.GetObjectItemFromId(objectChild.GetComponent<SpriteRenderer>().sprite.name.Substring(0, objectChild.GetComponent<SpriteRenderer>().sprite.name.Length - 1));
                }
                else if (ObjectItems.GetObjectItemFromId(objectChild.GetComponent<SpriteRenderer>().sprite.name) != null)
                {
                    objectItem = ObjectItems.GetObjectItemFromId(objectChild.GetComponent<SpriteRenderer>().sprite.name);
                }
            }
            string message = string.Empty;
            // Picks the JP or EN description by system language, as the message event does. A null
            // or empty description leaves the message empty, and no popup is created.
            if (Application.systemLanguage.ToString() == "Japanese")
            {
                // objectItem is null when neither lookup matched, or when the object has
                // neither an Image nor a SpriteRenderer; then no message is shown.
                if (objectItem != null && objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
                {
                    message = objectItem.objectDescriptionJP;
                }
            }
            else
            {
                if (objectItem != null && objectItem.objectDescriptionEN != null && !objectItem.objectDescriptionEN.Equals(string.Empty))
                {
                    message = objectItem.objectDescriptionEN;
                }
            }
            if (message != null && !message.Equals(string.Empty))
            {
                // The popup is created with the message type and text, then opened. All the
                // remaining arguments are passed as false or null.
                CreatePopupItem(true, (int)PopupType.Message, message, false, false, null, null, null, null);
                OpenPopupArea();
            }
        }
        // Returns false whether or not a popup was shown. The message case in CheckAndGoTouchEvent
        // treats that as not done.
        return false;
    }
}
