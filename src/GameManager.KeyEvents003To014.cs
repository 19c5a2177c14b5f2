/*
 * Most handlers here run when the player uses the selected inventory item
 * (currentSelectedItem.keyId) on something in the scene. Each one checks progress flags in
 * saveData.gameBoolDatas, usually matches the item and the tapped object's id, and on a match
 * removes or returns the item, plays sounds, shows a Japanese or English message popup and writes
 * flags. The tapped object is resolved through ObjectItems.GetObjectItemFromId from a sprite name.
 * For SpriteRenderers the whole sprite name is used; for UI Images the last character is cut off
 * first. When a handler doesn't fire, several show the object's localized description instead, and
 * several record a key built from transform names plus the object id. The S-suffixed handlers undo
 * a placement, so an item can be put down and taken back.
 */
using UnityEngine;
using UnityEngine.UI;
using SaveGameFree;
using System;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    #region KeyEvent_create_mixed001
    /// <summary>
    /// Uses item009 on object012 once. It removes the item, sets ke003 and fades the tapped object
    /// out. Any other tap made while ke003 is unset shows the object's description. Once ke003 is
    /// set, or if the sprite name matches no object, nothing is shown and false is returned.
    /// </summary>
    private bool CallKeyEvent003(Transform objectTransform)
    {
        bool bExecuted = false;
        // For SpriteRenderer objects the sprite name must equal the object id exactly.
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<SpriteRenderer>().sprite.name);
        // Both conditions gate the whole body, including the description fallback, so an unknown
        // sprite name ends the call silently.
        if (saveData.gameBoolDatas.TryGetValueEx("ke003", false) == false && currentTapObject != null)
        {
            // The keyId null check comes before Equals, so having no selected item, or an item
            // without a keyId, falls through to the description branch instead of throwing.
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item009") && currentTapObject.objectId.Equals("object012"))
            {
                // The break sound and message below play whatever RemoveKeyItem returns; only the
                // flag writes and the fade further down depend on its result.
                bExecuted = RemoveKeyItem(currentSelectedItem.keyId);
                PlaySoundEffect("se_breakwall");
                string popupText = string.Empty;
                // Compares the enum's name, so every system language other than Japanese gets the
                // English text.
                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "樽が壊れた！";
                }
                else
                {
                    popupText = "You broke the barrel.";
                }
                CreatePopupItem(true, (int)PopupType.Message, popupText);
                OpenPopupArea();
            }
            if (bExecuted)
            {
                saveData.gameBoolDatas.AddOrReplace("ke003", true);
                objectTransform.transform.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
                // Builds a per-placement key from the great-grandparent's name, the parent's name,
                // the object's own name and the object id, joined by spaces, for example "RoomA
                // Wall Barrel object012", and stores true under it. The transform needs at least
                // three ancestors, or one of the .parent steps returns null.
                if (!saveData.gameBoolDatas.TryGetValueEx(objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + currentTapObject.objectId, false))
                {
                    saveData.gameBoolDatas.AddOrReplace(objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + currentTapObject.objectId, true);
                }
            }
            else
            {
                // Falls back to the tapped object's description in the current language. If that
                // description is null or empty, no popup opens at all.
                string popupText = string.Empty;
                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    if (currentTapObject.objectDescriptionJP != null && !currentTapObject.objectDescriptionJP.Equals(string.Empty))
                    {
                        popupText = currentTapObject.objectDescriptionJP;
                    }
                }
                else if (currentTapObject.objectDescriptionEN != null && !currentTapObject.objectDescriptionEN.Equals(string.Empty))
                {
                    popupText = currentTapObject.objectDescriptionEN;
                }
                if (popupText != null && !popupText.Equals(string.Empty))
                {
                    CreatePopupItem(true, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                }
            }
        }
        return bExecuted;
    }
    #endregion

    #region KeyEvent_lab_bottomleftdoor
    /// <summary>
    /// Unlocks a door once when item011 is used on object015. Unlike CallKeyEvent003, the sound,
    /// message and flags only happen after RemoveKeyItem succeeds. The success and failure branches
    /// below sit outside the ke004 guard.
    /// </summary>
    private bool CallKeyEvent004(EventItem thisEventItem, Transform objectTransform)
    {
        bool bExecuted = false;
        // Drops the last character of the Image's sprite name before the lookup, so a sprite named
        // "object015a" resolves to "object015". An empty sprite name gives Substring a length of
        // -1, which throws.
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (saveData.gameBoolDatas.TryGetValueEx("ke004", false) == false && currentTapObject != null)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item011") && currentTapObject.objectId.Equals("object015"))
            {
                if (RemoveKeyItem(currentSelectedItem.keyId) == true)
                {
                    bExecuted = true;
                    PlaySoundEffect("se_key1");
                    // The door-open sound follows the key sound 0.5 s later, through a coroutine
                    // started on this MonoBehaviour.
                    StartCoroutine(DelayMethod(0.5f, () =>
                    {
                        PlaySoundEffect("se_dooropen");
                    }));
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "事務室の扉のカギを開けた";
                    }
                    else
                    {
                        popupText = "You unlocked the door.";
                    }
                    CreatePopupItem(true, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                    // spare007 is written together with ke004; none of the handlers here read it.
                    saveData.gameBoolDatas.AddOrReplace("spare007", true);
                    saveData.gameBoolDatas.AddOrReplace("ke004", true);
                    // This key is built from linkedBackgroundObjectForPopup rather than from the
                    // tapped transform, so it marks the background object that the popup belongs
                    // to.
                    if (saveData.gameBoolDatas.TryGetValueEx(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " + linkedBackgroundObjectForPopup.gameObject.name + " " + currentTapObject.objectId, false) == false)
                    {
                        saveData.gameBoolDatas.AddOrReplace(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " + linkedBackgroundObjectForPopup.gameObject.name + " " + currentTapObject.objectId, true);
                    }
                }
            }
        }
        // This check sits outside the ke004 guard, so a tap made after the door is already
        // unlocked also takes the else branch and plays the locked-door sound.
        if (bExecuted == true)
        {
            // Waits 1.3 s, which is after the 0.5 s door sound, then fades two objects: the
            // grandparent of eventLinkedObject1 along "y" and the popup's background object along
            // "z".
            StartCoroutine(DelayMethod(1.3f, () =>
            {
                thisEventItem.eventLinkedObject1.transform.parent.parent.GetComponent<EventFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                linkedBackgroundObjectForPopup.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
            }));
        }
        else
        {
            // The locked sound plays on every failed tap, even when no description popup follows.
            PlaySoundEffect("se_doorlocked");
            string popupText = string.Empty;
            if (Application.systemLanguage.ToString() == "Japanese")
            {
                // currentTapObject is null-checked here because this branch also runs when the
                // sprite lookup failed.
                if (currentTapObject != null && currentTapObject.objectDescriptionJP != null && !currentTapObject.objectDescriptionJP.Equals(string.Empty))
                {
                    popupText = currentTapObject.objectDescriptionJP;
                }
            }
            else if (currentTapObject != null && currentTapObject.objectDescriptionEN != null && !currentTapObject.objectDescriptionEN.Equals(string.Empty))
            {
                popupText = currentTapObject.objectDescriptionEN;
            }
            if (popupText != null && !popupText.Equals(string.Empty))
            {
                CreatePopupItem(true, (int)PopupType.Message, popupText);
                OpenPopupArea();
            }
        }
        return bExecuted;
    }
    #endregion

    #region KeyEvent_lab_room001
    /// <summary>
    /// Removes the rust from object017 with item012 once. On success it sets ke005, clears ke005S,
    /// records the per-placement key and refreshes the current room.
    /// </summary>
    private bool CallKeyEvent005(Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (saveData.gameBoolDatas.TryGetValueEx("ke005", false) == false && currentTapObject != null)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item012") && currentTapObject.objectId.Equals("object017"))
            {
                // As in CallKeyEvent003, the spray sound and message play regardless of
                // RemoveKeyItem's result; only the delayed fade and the flags depend on it.
                bExecuted = RemoveKeyItem(currentSelectedItem.keyId);
                PlaySoundEffect("se_spray");
                string popupText = string.Empty;
                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "マンホールの錆を取り除いた……";
                }
                else
                {
                    popupText = "You removed rust.";
                }
                CreatePopupItem(true, (int)PopupType.Message, popupText);
                OpenPopupArea();
                if (bExecuted == true)
                {
                    // The fade waits 1.5 s so it starts after the message, and it is only
                    // scheduled when the removal succeeded.
                    StartCoroutine(DelayMethod(1.5f, () =>
                    {
                        objectTransform.transform.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
                    }));
                }
            }
            // currentTapObject is known to be non-null here, since the outer guard required it.
            if (bExecuted == true)
            {
                saveData.gameBoolDatas.AddOrReplace("ke005", true);
                saveData.gameBoolDatas.AddOrReplace("ke005S", false);
                if (!saveData.gameBoolDatas.TryGetValueEx(objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + currentTapObject.objectId, false))
                {
                    saveData.gameBoolDatas.AddOrReplace(objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + currentTapObject.objectId, true);
                }
                // Looks up the child of the current parent room that has the same name as the room
                // itself and passes it to RefreshItemAndObjectInRoom. If no such child exists,
                // Find returns null and that null is passed on.
                RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
            }
            else
            {
                string popupText = string.Empty;
                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    if (currentTapObject.objectDescriptionJP != null && !currentTapObject.objectDescriptionJP.Equals(string.Empty))
                    {
                        popupText = currentTapObject.objectDescriptionJP;
                    }
                }
                else if (currentTapObject.objectDescriptionEN != null && !currentTapObject.objectDescriptionEN.Equals(string.Empty))
                {
                    popupText = currentTapObject.objectDescriptionEN;
                }
                if (popupText != null && !popupText.Equals(string.Empty))
                {
                    CreatePopupItem(true, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                }
            }
        }
        return bExecuted;
    }
    #endregion

    #region KeyEvent_lab_room002
    /// <summary>
    /// Opens the manhole by using item013 on object018. The object is read from
    /// eventLinkedObject1's Image sprite, not from the tapped transform. The item isn't consumed on
    /// use; it is removed only once ke006, ke027 and ke040 are all set.
    /// </summary>
    private bool CallKeyEvent006(EventItem thisEventItem, Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().sprite.name.Substring(0, thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().sprite.name.Length - 1));
        // The lookup trims the last character of eventLinkedObject1's sprite name, as for the
        // other Image-based handlers.
        if (saveData.gameBoolDatas.TryGetValueEx("ke006", false) == false && currentTapObject != null)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item013") && currentTapObject.objectId.Equals("object018"))
            {
                // Succeeds without calling RemoveKeyItem, so the result doesn't depend on any
                // inventory change.
                bExecuted = true;
                PlaySoundEffect("se_hook");
                StartCoroutine(DelayMethod(0.5f, () =>
                {
                    PlaySoundEffect("se_manhole");
                    // After 0.5 s the linked Image is made fully transparent (alpha 0), which
                    // hides it while leaving the GameObject active.
                    thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                }));
                string popupText = string.Empty;
                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "マンホールの蓋を開けた";
                }
                else
                {
                    popupText = "You opend the manhole.";
                }
                CreatePopupItem(true, (int)PopupType.Message, popupText);
                OpenPopupArea();
            }
        }
        if (bExecuted == true)
        {
            saveData.gameBoolDatas.AddOrReplace("spare011", true);
            saveData.gameBoolDatas.AddOrReplace("ke006", true);
            // currentTapObject is non-null here, because bExecuted only becomes true inside the
            // guard that checked it.
            if (!saveData.gameBoolDatas.TryGetValueEx(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " + linkedBackgroundObjectForPopup.gameObject.name + " " + currentTapObject.objectId, false))
            {
                saveData.gameBoolDatas.AddOrReplace(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " + linkedBackgroundObjectForPopup.gameObject.name + " " + currentTapObject.objectId, true);
            }
            RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
            // ke006 was set just above, so item013 is dropped only if ke027 and ke040 are already
            // true at this moment.
            if (saveData.gameBoolDatas.TryGetValueEx("ke006", false) == true
                && saveData.gameBoolDatas.TryGetValueEx("ke027", false) == true
                && saveData.gameBoolDatas.TryGetValueEx("ke040", false) == true)
            {
                RemoveKeyItem("item013");
            }
        }
        else
        {
            string popupText = string.Empty;
            if (Application.systemLanguage.ToString() == "Japanese")
            {
                if (currentTapObject != null && currentTapObject.objectDescriptionJP != null && !currentTapObject.objectDescriptionJP.Equals(string.Empty))
                {
                    popupText = currentTapObject.objectDescriptionJP;
                }
            }
            else if (currentTapObject != null && currentTapObject.objectDescriptionEN != null && !currentTapObject.objectDescriptionEN.Equals(string.Empty))
            {
                popupText = currentTapObject.objectDescriptionEN;
            }
            if (popupText != null && !popupText.Equals(string.Empty))
            {
                CreatePopupItem(true, (int)PopupType.Message, popupText);
                OpenPopupArea();
            }
        }
        return bExecuted;
    }
    #endregion

    #region KeyEvent_lab_room004
    /// <summary>
    /// Unlocks a drawer when item015 is selected. It neither looks up nor checks the tapped object,
    /// so any tap routed here with item015 fires it. Without that item, or once ke008 is set, it
    /// returns false and shows no popup.
    /// </summary>
    private bool CallKeyEvent008(Transform objectTransform)
    {
        bool bExecuted = false;
        if (saveData.gameBoolDatas.TryGetValueEx("ke008", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item015"))
            {
                if (RemoveKeyItem(currentSelectedItem.keyId) == true)
                {
                    bExecuted = true;
                    PlaySoundEffect("se_key1");
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "引き出しのカギを開けた！";
                    }
                    else
                    {
                        popupText = "You unlocked a drawer.";
                    }
                    CreatePopupItem(true, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                }
            }
            if (bExecuted == true)
            {
                saveData.gameBoolDatas.AddOrReplace("ke008", true);
            }
        }
        return bExecuted;
    }
    #endregion

    #region KeyEvent_lab_room005
    /// <summary>
    /// Unlocks a security door by using item016 on object027. The object is looked up from the
    /// full, untrimmed sprite name of linkedBackgroundObjectForPopup's SpriteRenderer rather than
    /// from the tapped transform.
    /// </summary>
    private bool CallKeyEvent009(EventItem thisEventItem, Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(linkedBackgroundObjectForPopup.GetComponent<SpriteRenderer>().sprite.name);
        // If the background sprite matches no object, both branches below are skipped: the guard
        // fails, and the else branch's null checks leave the popup text empty.
        if (saveData.gameBoolDatas.TryGetValueEx("ke009", false) == false && currentTapObject != null)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item016") && currentTapObject.objectId.Equals("object027"))
            {
                if (RemoveKeyItem(currentSelectedItem.keyId) == true)
                {
                    bExecuted = true;
                    PlaySoundEffect("se_barcode");
                    StartCoroutine(DelayMethod(0.5f, () =>
                    {
                        PlaySoundEffect("se_dooropen");
                    }));
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "セキュリティのロックを解除した";
                    }
                    else
                    {
                        popupText = "You unlocked the door.";
                    }
                    CreatePopupItem(true, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                    // The fade is scheduled at 1.3 s, so the 0.5 s door sound and the message come
                    // first.
                    StartCoroutine(DelayMethod(1.3f, () =>
                    {
                        linkedBackgroundObjectForPopup.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
                    }));
                }
            }
        }
        if (bExecuted == true)
        {
            // spare016 is written alongside ke009, in the same way spare007 accompanies ke004.
            saveData.gameBoolDatas.AddOrReplace("spare016", true);
            saveData.gameBoolDatas.AddOrReplace("ke009", true);
            if (!saveData.gameBoolDatas.TryGetValueEx(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " + linkedBackgroundObjectForPopup.gameObject.name + " " + currentTapObject.objectId, false))
            {
                saveData.gameBoolDatas.AddOrReplace(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " + linkedBackgroundObjectForPopup.gameObject.name + " " + currentTapObject.objectId, true);
            }
        }
        else
        {
            string popupText = string.Empty;
            if (Application.systemLanguage.ToString() == "Japanese")
            {
                if (currentTapObject != null && currentTapObject.objectDescriptionJP != null && !currentTapObject.objectDescriptionJP.Equals(string.Empty))
                {
                    popupText = currentTapObject.objectDescriptionJP;
                }
            }
            else if (currentTapObject != null && currentTapObject.objectDescriptionEN != null && !currentTapObject.objectDescriptionEN.Equals(string.Empty))
            {
                popupText = currentTapObject.objectDescriptionEN;
            }
            if (popupText != null && !popupText.Equals(string.Empty))
            {
                CreatePopupItem(true, (int)PopupType.Message, popupText);
                OpenPopupArea();
            }
        }
        return bExecuted;
    }
    #endregion

    #region KeyEvent_lab_room006
    /// <summary>
    /// Places the ladder (item017) on object037. ke010 isn't permanent: CallKeyEvent010S clears it
    /// when the ladder is taken back, so placing and taking can alternate any number of times.
    /// </summary>
    private bool CallKeyEvent010(Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<SpriteRenderer>().sprite.name);
        if (saveData.gameBoolDatas.TryGetValueEx("ke010", false) == false)
        {
            // Unlike the earlier handlers, the object null checks sit in this inner condition,
            // because currentTapObject is looked up before the flag guard.
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentTapObject != null && currentTapObject.objectId != null && currentSelectedItem.keyId.Equals("item017") && currentTapObject.objectId.Equals("object037"))
            {
                // The sound and message play whatever RemoveKeyItem returns; the ladder is only
                // shown and ke010 only set if the removal succeeded.
                bExecuted = RemoveKeyItem(currentSelectedItem.keyId);
                PlaySoundEffect("se_putstep");
                string popupText = string.Empty;
                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "梯子をかけた";
                }
                else
                {
                    popupText = "You set up the ladder.";
                }
                CreatePopupItem(true, (int)PopupType.Message, popupText);
                OpenPopupArea();
                if (bExecuted == true)
                {
                    // Makes the sprite fully opaque to show the placed ladder; CallKeyEvent010S
                    // later sets the linked object's alpha back to 0.
                    objectTransform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
            if (bExecuted == true)
            {
                saveData.gameBoolDatas.AddOrReplace("ke010", true);
            }
        }
        return bExecuted;
    }

    /// <summary>
    /// Takes the ladder back while ke010 is set, without checking the selected item or the tapped
    /// object. AddKeyItem must succeed before the linked sprite is hidden and ke010 is cleared.
    /// </summary>
    private bool CallKeyEvent010S(EventItem thisEventItem, Transform objectTransform)
    {
        bool bExecuted = false;
        if (saveData.gameBoolDatas.TryGetValueEx("ke010", false) == true)
        {
            bExecuted = AddKeyItem("item017");
            if (bExecuted == true)
            {
                thisEventItem.eventLinkedObject1.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                // Opens the popup area without creating a new popup item first.
                OpenPopupArea();
                saveData.gameBoolDatas.AddOrReplace("ke010", false);
            }
        }
        return bExecuted;
    }
    #endregion

    #region KeyEvent_lab_room009
    /// <summary>
    /// Places the star object (item020) on the scale object042. CallKeyEvent011, 012 and 013 all
    /// require ke011, ke012 and ke013 to be false, so only one of the three objects can be on the
    /// scale at a time. Taking it back with the matching S handler frees the scale again.
    /// </summary>
    private bool CallKeyEvent011(Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        // For example, with ke012 true (the heart is on the scale), this guard fails and the
        // method returns false without showing a popup.
        if (saveData.gameBoolDatas.TryGetValueEx("ke011", false) == false && saveData.gameBoolDatas.TryGetValueEx("ke012", false) == false && saveData.gameBoolDatas.TryGetValueEx("ke013", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentTapObject != null && currentTapObject.objectId != null && currentSelectedItem.keyId.Equals("item020") && currentTapObject.objectId.Equals("object042"))
            {
                if (RemoveKeyItem(currentSelectedItem.keyId) == true)
                {
                    bExecuted = true;
                    PlaySoundEffect("se_putstep");
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "「星形のオブジェ」を計量器にのせた";
                    }
                    else
                    {
                        popupText = "You set up star shaped object.";
                    }
                    CreatePopupItem(true, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                    // Shows the placed object by making its Image opaque; CallKeyEvent011S
                    // restores alpha 0.
                    objectTransform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
            if (bExecuted == true)
            {
                saveData.gameBoolDatas.AddOrReplace("ke011", true);
                // The S flag mirrors the placement: it is false while the object is on the scale
                // and true after it is taken back.
                saveData.gameBoolDatas.AddOrReplace("ke011S", false);
            }
        }
        return bExecuted;
    }

    /// <summary>
    /// Takes the star object back when ke011 is set and the tapped Image resolves to object042; no
    /// selected item is needed. Nothing changes unless AddKeyItem succeeds.
    /// </summary>
    private bool CallKeyEvent011S(Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (saveData.gameBoolDatas.TryGetValueEx("ke011", false) == true)
        {
            if (currentTapObject != null && currentTapObject.objectId != null && currentTapObject.objectId.Equals("object042"))
            {
                if (AddKeyItem("item020") == true)
                {
                    bExecuted = true;
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "計量器から「星形のオブジェ」をおろした";
                    }
                    else
                    {
                        popupText = "You removed star shaped object.";
                    }
                    // Removal messages pass false as the first CreatePopupItem argument, where
                    // placement messages pass true.
                    CreatePopupItem(false, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                    objectTransform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                }
            }
            if (bExecuted == true)
            {
                saveData.gameBoolDatas.AddOrReplace("ke011", false);
                saveData.gameBoolDatas.AddOrReplace("ke011S", true);
            }
        }
        return bExecuted;
    }

    /// <summary>
    /// Works the same way as CallKeyEvent011 for the heart object: item021 on object043, with the
    /// flags ke012 and ke012S, under the same guard that allows one object on the scale at a time.
    /// </summary>
    private bool CallKeyEvent012(Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (saveData.gameBoolDatas.TryGetValueEx("ke011", false) == false && saveData.gameBoolDatas.TryGetValueEx("ke012", false) == false && saveData.gameBoolDatas.TryGetValueEx("ke013", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentTapObject != null && currentTapObject.objectId != null && currentSelectedItem.keyId.Equals("item021") && currentTapObject.objectId.Equals("object043"))
            {
                if (RemoveKeyItem(currentSelectedItem.keyId) == true)
                {
                    bExecuted = true;
                    PlaySoundEffect("se_putstep");
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "「ハート形のオブジェ」を計量器にのせた";
                    }
                    else
                    {
                        popupText = "You set up heart shaped object.";
                    }
                    CreatePopupItem(true, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                    objectTransform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
            if (bExecuted == true)
            {
                saveData.gameBoolDatas.AddOrReplace("ke012", true);
                saveData.gameBoolDatas.AddOrReplace("ke012S", false);
            }
        }
        return bExecuted;
    }

    /// <summary>
    /// Reverses CallKeyEvent012: it returns item021 when object043 is tapped, hides the Image, then
    /// sets ke012 to false and ke012S to true.
    /// </summary>
    private bool CallKeyEvent012S(Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (saveData.gameBoolDatas.TryGetValueEx("ke012", false) == true)
        {
            if (currentTapObject != null && currentTapObject.objectId != null && currentTapObject.objectId.Equals("object043"))
            {
                if (AddKeyItem("item021") == true)
                {
                    bExecuted = true;
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "計量器から「ハート形のオブジェ」をおろした";
                    }
                    else
                    {
                        popupText = "You removed heart shaped object.";
                    }
                    CreatePopupItem(false, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                    objectTransform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                }
            }
            if (bExecuted == true)
            {
                saveData.gameBoolDatas.AddOrReplace("ke012", false);
                saveData.gameBoolDatas.AddOrReplace("ke012S", true);
            }
        }
        return bExecuted;
    }

    /// <summary>
    /// Uses the same scheme for the teardrop object: item023 on object044, with the flags ke013 and
    /// ke013S.
    /// </summary>
    private bool CallKeyEvent013(Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (saveData.gameBoolDatas.TryGetValueEx("ke011", false) == false && saveData.gameBoolDatas.TryGetValueEx("ke012", false) == false && saveData.gameBoolDatas.TryGetValueEx("ke013", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentTapObject != null && currentTapObject.objectId != null && currentSelectedItem.keyId.Equals("item023") && currentTapObject.objectId.Equals("object044"))
            {
                if (RemoveKeyItem(currentSelectedItem.keyId) == true)
                {
                    bExecuted = true;
                    PlaySoundEffect("se_putstep");
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "「涙形のオブジェ」を計量器にのせた";
                    }
                    else
                    {
                        popupText = "You set up Teardrop shaped object.";
                    }
                    CreatePopupItem(true, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                    objectTransform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
            if (bExecuted == true)
            {
                saveData.gameBoolDatas.AddOrReplace("ke013", true);
                saveData.gameBoolDatas.AddOrReplace("ke013S", false);
            }
        }
        return bExecuted;
    }

    /// <summary>
    /// Reverses CallKeyEvent013: it returns item023, hides object044's Image and sets ke013 to
    /// false and ke013S to true, which lets any of the three objects be placed again.
    /// </summary>
    private bool CallKeyEvent013S(Transform objectTransform)
    {
        bool bExecuted = false;
        ObjectItem currentTapObject = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (saveData.gameBoolDatas.TryGetValueEx("ke013", false) == true)
        {
            if (currentTapObject != null && currentTapObject.objectId != null && currentTapObject.objectId.Equals("object044"))
            {
                if (AddKeyItem("item023") == true)
                {
                    bExecuted = true;
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "計量器から「涙形のオブジェ」をおろした";
                    }
                    else
                    {
                        popupText = "You removed Teardrop shaped object.";
                    }
                    CreatePopupItem(false, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                    objectTransform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                }
            }
            if (bExecuted == true)
            {
                saveData.gameBoolDatas.AddOrReplace("ke013", false);
                saveData.gameBoolDatas.AddOrReplace("ke013S", true);
            }
        }
        return bExecuted;
    }
    #endregion

    #region KeyEvent_lab_room012
    /// <summary>
    /// Unlocks a briefcase once with item018. Like CallKeyEvent008, it doesn't check the tapped
    /// object and shows no description when the item doesn't match.
    /// </summary>
    private bool CallKeyEvent014(Transform objectTransform)
    {
        bool bExecuted = false;
        if (saveData.gameBoolDatas.TryGetValueEx("ke014", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item018"))
            {
                if (RemoveKeyItem(currentSelectedItem.keyId) == true)
                {
                    bExecuted = true;
                    PlaySoundEffect("se_key1");
                    string popupText = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "ブリーフケースのカギを開けた";
                    }
                    else
                    {
                        popupText = "You unlocked a briefcase.";
                    }
                    CreatePopupItem(true, (int)PopupType.Message, popupText);
                    OpenPopupArea();
                }
            }
            if (bExecuted == true)
            {
                // ke014 is written only after the item was removed, so a failed removal leaves the
                // briefcase locked for another try.
                saveData.gameBoolDatas.AddOrReplace("ke014", true);
            }
        }
        return bExecuted;
    }
    #endregion

}
