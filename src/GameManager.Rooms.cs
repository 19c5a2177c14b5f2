/*
 * Handles gimmick unlocking, adding key items to the inventory, and moving between main rooms and
 * sub rooms for the game manager. UnlockItem and AddKeyItem update saveData's flags and item list,
 * then refresh the popup, room and item-slot displays. MoveMainRoom and MoveSubRoom each follow
 * the same pattern: run checks, hide the move buttons, fade out, then wait in a DelayMethod
 * coroutine. After the wait they swap the shown room, update the RoomManager singleton, restore
 * the buttons, record the room state with SaveRoomManagerItem and show first-visit text with
 * DisplayMessageAboutMove. The fadeAnimation flag, saveData and the RoomManager's current and last
 * room fields are shared by all of these steps, and AutoSave decides whether each step ends with
 * SaveProcess.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SaveGameFree;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Does nothing unless popupDialog3 is active in the hierarchy and currentTouchEvent has an
    /// item at currentTouchEventIndex. That item's eventId serves as the gimmick id throughout: as
    /// a save flag, as the lookup key for the unlock message, and as the selector for the follow-up
    /// effects below.
    /// </summary>
    public void UnlockItem()
    {
        if (popupDialog3 != null && popupDialog3.activeInHierarchy && currentTouchEvent != null && currentTouchEvent.eventItemList.Count > currentTouchEventIndex)
        {
            EventItem eventItem = currentTouchEvent.eventItemList[currentTouchEventIndex];
            // The gimmick's own flag is stored as true before any other step, so every refresh,
            // popup and save later in this method runs with the gimmick already marked unlocked.
            saveData.gameBoolDatas.AddOrReplace(eventItem.eventId, true);
            RefreshForPopupContents(true);

            GimmickItem gimmickItem = GimmickItems.GetGimmickItemFromId(eventItem.eventId);
            string unlockMessage = string.Empty;
            // Application.systemLanguage is an enum, so its name is compared here. Japanese uses
            // the JP text and every other language falls back to the EN text. A null or empty text
            // for the chosen language leaves unlockMessage as string.Empty.
            if (Application.systemLanguage.ToString() == "Japanese") {
                if (gimmickItem.gimmickUnlockMessageJP != null && !gimmickItem.gimmickUnlockMessageJP.Equals(string.Empty)) {
                    unlockMessage = gimmickItem.gimmickUnlockMessageJP;
                }
            } else {
                if (gimmickItem.gimmickUnlockMessageEN != null && !gimmickItem.gimmickUnlockMessageEN.Equals(string.Empty)) {
                    unlockMessage = gimmickItem.gimmickUnlockMessageEN;
                }
            }
            
            // For gimmick013 the popup contents are refreshed a second time here. This happens
            // before the message popup is created and before spare037 is set below.
            if (eventItem.eventId.Equals("gimmick013")) {
                RefreshForPopupContents(true);
            }

            // A message popup of type Message is created and the popup area opened only when the
            // chosen language had a non-empty unlock text. Otherwise the unlock happens with no
            // message.
            if (unlockMessage != null && !unlockMessage.Equals(string.Empty)) {
                CreatePopupItem(true, (int)PopupType.Message, unlockMessage, false, false, null, null, null, null);
                OpenPopupArea();
            }

            // Follow-up effects, one branch per gimmick id, and at most one runs. For example,
            // gimmick009 plays the door sound and removes item020, item021 and item023 from the
            // inventory, and gimmick011 sets ke021. Ids with no branch get only their own flag.
            if (eventItem.eventId.Equals("gimmick001")) {
                saveData.gameBoolDatas.AddOrReplace("spare008", true);
            } else if (eventItem.eventId.Equals("gimmick003")) {
                saveData.gameBoolDatas.AddOrReplace("spare010", true);
            } else if (eventItem.eventId.Equals("gimmick004")) {
                saveData.gameBoolDatas.AddOrReplace("spare009", true);
            } else if (eventItem.eventId.Equals("gimmick009")) {
                PlaySoundEffect("se_dooropen");
                RemoveKeyItem("item020");
                RemoveKeyItem("item021");
                RemoveKeyItem("item023");
            } else if (eventItem.eventId.Equals("gimmick010")) {
                RemoveKeyItem("item024");
            } else if (eventItem.eventId.Equals("gimmick011")) {
                saveData.gameBoolDatas.AddOrReplace("ke021", true);
            } else if (eventItem.eventId.Equals("gimmick013")) {
                saveData.gameBoolDatas.AddOrReplace("spare037", true);
            }
            
            // Only gimmicks 001, 003, 004, 009 and 013 refresh the current room's items and
            // objects. The refresh targets the child of CurrentParentRoom that has the same name
            // as the parent, the same lookup MoveMainRoom uses for a destination. gimmick010 and
            // gimmick011 change state without a room refresh.
            if (eventItem.eventId.Equals("gimmick001") || eventItem.eventId.Equals("gimmick003") || eventItem.eventId.Equals("gimmick004") || eventItem.eventId.Equals("gimmick009") || eventItem.eventId.Equals("gimmick013")){
                RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
            }

            // The auto-save comes last, so the saved data includes the gimmick flag and any
            // follow-up flag or item removal made above.
            if (AutoSave){
                SaveProcess(false);
            }
        }
    }

    /// <summary>
    /// Adds one unit of keyId to saveData.itemDatas and shows it in the item list and popupDialog1.
    /// It returns true only when RefreshItemListDisplay hands back a non-null slot Image. If the
    /// item is already owned, its keyCount goes up by one. Otherwise a new entry copied from the
    /// KeyItems template is added with keyCount 1.
    /// </summary>
    private bool AddKeyItem(string keyId, bool allRefresh = false, bool synthFlag = false) 
    {
        bool addFlag = false;

        // keyItem is read only in the else branch. There, a keyId missing from KeyItems makes
        // it null, and the copy throws.
        KeyItem keyItem = KeyItems.keyItems.Find(c => c.keyId.Equals(keyId));
        // The first saved entry with this keyId decides which branch runs, so a keyId already
        // owned is stacked on that entry rather than added as a second one.
        KeyItem saveKeyItem = saveData.itemDatas.Find(c => c.keyId.Equals(keyId));
        if (saveKeyItem != null) {
            saveKeyItem.keyCount++;
            // The second argument is true here and false in the new-item branch, which tells
            // RefreshItemListDisplay whether an existing entry or a new one is being shown.
            Image itemSlotImage = RefreshItemListDisplay(allRefresh, true, saveKeyItem);
            if (itemSlotImage != null) {
                // popupDialog1 is switched to the item and then prepared for opening. synthFlag is
                // passed through unchanged, and it is the only use of that argument.
                ChangeItemInPopupDialog1(saveKeyItem.keyId);
                PrepareOpenItemInPopupDialog1(saveKeyItem, true, synthFlag);
                addFlag = true;
            }
        } else {
            // The saved entry is a new KeyItem filled field by field from the template, so its
            // keyCount starts at 1 and later increments change only the saved entry.
            KeyItem cloneKeyItem = new KeyItem();
            cloneKeyItem.keyId = keyItem.keyId;
            cloneKeyItem.keyIconFileName = keyItem.keyIconFileName;
            cloneKeyItem.keyNameJP = keyItem.keyNameJP;
            cloneKeyItem.keyNameEN = keyItem.keyNameEN;
            cloneKeyItem.keyDescriptionJP = keyItem.keyDescriptionJP;
            cloneKeyItem.keyDescriptionEN = keyItem.keyDescriptionEN;
            cloneKeyItem.keyCount = 1;
            cloneKeyItem.keySynthesisItemIdList = keyItem.keySynthesisItemIdList;
            cloneKeyItem.keyMaterialItemIdList = keyItem.keyMaterialItemIdList;
            saveData.itemDatas.Add(cloneKeyItem);
            Image itemSlotImage = RefreshItemListDisplay(allRefresh, false, cloneKeyItem);
            if (itemSlotImage != null) {
                ChangeItemInPopupDialog1(cloneKeyItem.keyId);
                PrepareOpenItemInPopupDialog1(cloneKeyItem, true, synthFlag);
                addFlag = true;
            } else {
                // When no slot image comes back, the new entry is taken out of saveData.itemDatas
                // again and the method returns false, so a failed add leaves the item list as it
                // was.
                saveData.itemDatas.Remove(cloneKeyItem);
            }
        }

        return addFlag;
    }

    /// <summary>
    /// Shows each of the left, back and right buttons exactly when the current RoomItem has a
    /// non-null, non-empty id for that direction. For example, a room with leftRoomId "" and
    /// backRoomId set shows only Back, plus Right if rightRoomId is set. Nothing changes while
    /// MessageArea is active, so buttons hidden by CloseAllMoveButtons stay hidden then.
    /// </summary>
    public void RefreshMoveButtons()
    {
        if (MessageArea != null && MessageArea.activeInHierarchy) return;
        
        RoomItem roomItem = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem;
        if (roomItem.leftRoomId != null && !roomItem.leftRoomId.Equals(string.Empty)) {
            LeftButton.SetActive(true);
        } else {
            LeftButton.SetActive(false);
        }
        if (roomItem.backRoomId != null && !roomItem.backRoomId.Equals(string.Empty)) {
            BackButton.SetActive(true);
        } else {
            BackButton.SetActive(false);
        }
        if (roomItem.rightRoomId != null && !roomItem.rightRoomId.Equals(string.Empty)) {
            RightButton.SetActive(true);
        } else {
            RightButton.SetActive(false);
        }
    }

    /// <summary>
    /// Called at the start of both room moves. The buttons come back only when RefreshMoveButtons
    /// runs in the delayed step after the fade.
    /// </summary>
    private void CloseAllMoveButtons() 
    {
        LeftButton.SetActive(false);
        BackButton.SetActive(false);
        RightButton.SetActive(false);
    }

    /// <summary>
    /// A null or empty roomId is ignored. Otherwise the move goes through the item017 check,
    /// CheckAvailableToMove, then a fade-out, and the room swap happens 0.5 seconds later.
    /// </summary>
    private void MoveMainRoom(string roomId) 
    {
        if (roomId != null && !roomId.Equals(string.Empty)) {
            // One move is refused outright: from parent room bg_game01_01 to bg_game02_01 while
            // the selected inventory item is item017. The index check only runs this test when
            // selectedItemIndex is below the item count.
            if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name.Equals("bg_game01_01") && roomId.Equals("bg_game02_01") && selectedItemFlag && saveData.itemDatas.Count > selectedItemIndex) {
                KeyItem currentItem = saveData.itemDatas[selectedItemIndex];
                if (currentItem.keyId.Equals("item017")) {
                    return;
                }
            }

            // Unloading unused assets happens before the availability check, so it also runs for
            // moves that CheckAvailableToMove then rejects.
            Resources.UnloadUnusedAssets();

            // Availability is checked from the current RoomItem's id to the target id. A rejected
            // move changes nothing further, with no sound, fade or button change.
            if (this.CheckAvailableToMove(SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId, roomId)) {
                GameObject destination;
                // A new room object is built with CreateRoom only when the target differs from the
                // current parent room's name. Moving to the room already shown reuses the current
                // parent object as the destination.
                if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom != null && !SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name.Equals(roomId)) {
                    destination = this.CreateRoom(roomId);
                } else {
                    destination = SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom;
                }
                
                // LastParentRoom is captured before the delay because the delayed step destroys
                // that object after switching rooms.
                SingletonMonoBehaviour<RoomManager>.Instance.LastParentRoom = SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom;
                // The destination's items and objects are refreshed before the fade, while the old
                // room is still on screen. The refresh uses the child that has the same name as
                // the destination.
                RefreshItemAndObjectInRoom(destination.transform.Find(destination.name));

                // Both names are cut to roomId.Length - 3 characters. For "bg_game13_01" that is
                // 9 characters, "bg_game13", so the gondola sound plays only when moving between
                // two bg_game13 rooms. Substring throws if the current parent room name is shorter
                // than that length.
                if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name.Substring(0, roomId.Length - 3).Equals("bg_game13") && roomId.Substring(0, roomId.Length - 3).Equals("bg_game13")) {
                    this.PlaySoundEffect("se_gondola");
                } else {
                    this.PlaySoundEffect("se_move_main");
                }

                // fadeAnimation stays true from here until the delayed step sets it back to false.
                // During that time the buttons are hidden, action items are removed, the screen
                // fades out and the room name label is blank.
                fadeAnimation = true;
                CloseAllMoveButtons();
                RemoveAllActionItems();
                this.StartFadeAnimation(FadeAnimation.FADE_OUT);
                RoomNameText.text = string.Empty;
                
                // The lambda captures destination and roomId. Until it runs, the RoomManager still
                // describes the old room, because CurrentParentRoom and CurrentRoomItem are
                // reassigned only inside it.
                StartCoroutine(DelayMethod(0.5f, () => {
                    // Leaving a sub room for a main room hides that sub room's rect first.
                    // CurrentSubRoomRect itself keeps pointing at it.
                    if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect != null && SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.activeInHierarchy) {
                        SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.SetActive(false);
                    }

                    // LastRoomItem is compared with roomId here. When the target is the room
                    // already shown, the parent is not deactivated, so the same object is not
                    // switched off and on again.
                    if (!SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.roomId.Equals(roomId)) {
                        SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.SetActive(false);
                        destination.gameObject.SetActive(true);
                    }
                    
                    // CurrentParentRoom is still the old room at this point, because it is only
                    // reassigned below. LastParentRoom was set to it before the delay, so the old
                    // room is destroyed only when a new one was created for roomId.
                    if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom != null && !SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name.Equals(roomId)) {
                        Destroy(SingletonMonoBehaviour<RoomManager>.Instance.LastParentRoom);
                    }

                    // After this reassignment the current RoomItem is reloaded for roomId. The
                    // name label is then set in the same Japanese/other-language way as the unlock
                    // message, and LastRoomItem becomes the new room, so the next main move
                    // compares against this room.
                    SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom = destination;
                    SingletonMonoBehaviour<RoomManager>.Instance.RefreshCurrentRoomItem(roomId);
                    if (Application.systemLanguage.ToString() == "Japanese") {
                        RoomNameText.text = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameJP;
                    } else {
                        RoomNameText.text = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameEN;
                    }
                    SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem;

                    // Fade-in, buttons and the fadeAnimation reset come before saving.
                    // SaveRoomManagerItem therefore records the new parent room and RoomItem, and
                    // DisplayMessageAboutMove sees the new current room id.
                    this.StartFadeAnimation(FadeAnimation.FADE_IN);
                    RefreshMoveButtons();
                    fadeAnimation = false;

                    SaveRoomManagerItem();
                    DisplayMessageAboutMove();

                    if (AutoSave) {
                        SaveProcess(false);
                    }
                }));
            }
        }
    }

    /// <summary>
    /// Opens a sub room on top of its parent room. The parent room object stays active and
    /// CurrentParentRoom is not changed. The sub room becomes visible after a 0.3 second delay,
    /// which is shorter than the main-room delay.
    /// </summary>
    private void MoveSubRoom(string subRoomId) 
    {
        if (subRoomId != null && !subRoomId.Equals(string.Empty)) {
            // The parent room name is subRoomId with its last character dropped. For example
            // "bg_game08_01a" gives "bg_game08_01". An empty result or a missing child makes Find
            // return null, and reading .gameObject from it throws before the null check below.
            GameObject parentRoomRect = SingletonMonoBehaviour<RoomManager>.Instance.BaseRoom.transform.Find(subRoomId.Substring(0, subRoomId.Length - 1)).gameObject;
            if (parentRoomRect != null) {
                Resources.UnloadUnusedAssets();
                
                // Availability is checked against the parent room's name, not the sub room id. For
                // example, entering "bg_game08_01a" is checked as a move to "bg_game08_01".
                if (this.CheckAvailableToMove(SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId, parentRoomRect.name)) {
                    // The sound, button hiding, action-item removal and fade-out all happen here,
                    // before the sub room rect is looked up below.
                    this.PlaySoundEffect("se_move_sub");
                    fadeAnimation = true;
                    CloseAllMoveButtons();
                    RemoveAllActionItems();
                    this.StartFadeAnimation(FadeAnimation.FADE_OUT);

                    GameObject subRoomRect = parentRoomRect.transform.Find(subRoomId).gameObject;
                    if (subRoomRect != null) {
                        // The sub room's items and objects are refreshed before the delay, while
                        // the previous view is still on screen.
                        RefreshItemAndObjectInRoom(subRoomRect.transform);
                        RoomNameText.text = string.Empty;

                        // Unlike MoveMainRoom, the delayed step here does not set LastRoomItem.
                        // After visiting a sub room, LastRoomItem still holds the last main room
                        // reached through MoveMainRoom.
                        StartCoroutine(DelayMethod(0.3f, () => {
                            subRoomRect.gameObject.SetActive(true);
                            SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect = subRoomRect;
                            // The current RoomItem is reloaded from the sub room id. Move buttons,
                            // the room name and the first-visit messages then follow that sub
                            // room's RoomItem rather than its parent's.
                            SingletonMonoBehaviour<RoomManager>.Instance.RefreshCurrentRoomItem(subRoomId);
                            if (Application.systemLanguage.ToString() == "Japanese") {
                                RoomNameText.text = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameJP;
                            } else {
                                RoomNameText.text = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameEN;
                            }

                            this.StartFadeAnimation(FadeAnimation.FADE_IN);
                            RefreshMoveButtons();
                            fadeAnimation = false;

                            SaveRoomManagerItem();
                            DisplayMessageAboutMove();

                            if (AutoSave) {
                                SaveProcess(false);
                            }
                        }));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows a one-time message list of type PrologueMessage the first time each listed room
    /// becomes current. Each room has its own flag from keM02 to keM19, and a missing flag counts
    /// as false. The flag is set right after the messages are created, so a room's text appears
    /// once per save data. Every check compares against a different room id, so at most one block
    /// fires per call.
    /// </summary>
    private void DisplayMessageAboutMove() {
        if (!saveData.gameBoolDatas.TryGetValueEx("keM02", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game01_02")) {
            // The Japanese and English lists do not line up entry for entry. Here, for example,
            // the Japanese list has three lines and the English list two, and in several later
            // rooms the English list has only one line.
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("何か使える物はないだろうか");
                messageList.Add("沢山のゴミと独特の臭い");
                messageList.Add("産業廃棄物の山だ");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM02", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("Is there anything you can use?");
                messageList.Add("There are many industrial waste.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM02", true);
            }
        }
        // Same pattern for the container room bg_game02_01, flagged by keM03.
        if (!saveData.gameBoolDatas.TryGetValueEx("keM03", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game02_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("一つずつ調べる必要がありそうだ");
                messageList.Add("コンテナが3つ並んでいる");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM03", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("You need to investigate containers one by one.");
                messageList.Add("There are three containers.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM03", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM04", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game02_02")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("あそこにも手掛かりがありそうだ");
                messageList.Add("事務室のような部屋でもあるのだろう");
                messageList.Add("奥に二階へ続く階段がある");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM04", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("It might be a room like an office.");
                messageList.Add("The staircase to the second floor is all the way back.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM04", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM05", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game03_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("年代別に沢山のワインが並んでいる");
                messageList.Add("大型のワインセラーがある");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM05", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There is a large wine cellar.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM05", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM06", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game04_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("奥にあるのは木材だろうか");
                messageList.Add("大きな袋が積まれている");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM06", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("Large bags are stacked.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM06", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM07", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game05_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("みずみずしい香りが漂っている");
                messageList.Add("沢山の花がある");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM07", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There are lots of flowers.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM07", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM08", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game06_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("机やロッカー、本棚などが置かれている");
                messageList.Add("ここは事務室のようだ");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM08", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("This is the office on the second floor.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM08", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM09", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game06_02")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("床のマンホールはどこへ通じているのだろう");
                messageList.Add("扉が2つある");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM09", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There are two doors.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM09", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM10", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game07_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("何の目的で作ったのだろう");
                messageList.Add("真っ暗な地下室だ");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM10", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("It is a dark basement.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM10", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM11", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game08_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("通路の先には何があるのだろう");
                messageList.Add("大きな棚や機材が見える");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM11", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There are large shelves and equipment.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM11", true);
            }
        }
        // This id is a sub room id. MoveSubRoom reloads the current RoomItem from subRoomId, so
        // this block fires when that sub room is entered, not its parent bg_game08_01.
        if (!saveData.gameBoolDatas.TryGetValueEx("keM12", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game08_01a")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("ここは二階の通路の先だ");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM12", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There is a vent.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM12", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM13", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game09_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("調べる必要がありそうだ");
                messageList.Add("大きな棚の近くにゴンドラがある");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM13", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There is a gondola near the big shelf.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM13", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM14", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game09_02")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("ドラム缶やリサイクルボックスがある");
                messageList.Add("先ほど降りて来た梯子だ");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM14", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There are oil drums and recycle box.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM14", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM15", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game09_03")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("セキュリティは厳重そうだ");
                messageList.Add("倉庫の出口がある");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM15", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There is the warehouse exit.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM15", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM16", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game10_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("作業員が寝るためのベッドもある");
                messageList.Add("ここは宿直室のようだ");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM16", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("This is the night duty room.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM16", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM17", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game11_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("慎重に調べる必要がありそうだ");
                messageList.Add("何かの気配を感じる");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM17", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There's something in prison.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM17", true);
            }
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM18", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game12_01")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("辺りはすっかり真っ暗だ");
                messageList.Add("ようやく外に出ることができた");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM18", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("It is totally dark.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM18", true);
            }
        }
        // The last entry, flagged by keM19. Rooms with no entry in this method, including all
        // bg_game13 rooms, show no first-visit text.
        if (!saveData.gameBoolDatas.TryGetValueEx("keM19", false) && SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game12_02")) {
            if (Application.systemLanguage.ToString() == "Japanese") {
                List<string> messageList = new List<string>();
                messageList.Add("これに乗って逃げよう");
                messageList.Add("軍用のヘリコプターが一機ある");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM19", true);
            } else {
                List<string> messageList = new List<string>();
                messageList.Add("There is one military helicopter.");
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);
                saveData.gameBoolDatas.AddOrReplace("keM19", true);
            }
        }
    }

    /// <summary>
    /// Runs action once after waitTime seconds of WaitForSeconds, which follows Time.timeScale. If
    /// the coroutine is stopped first, as happens in Unity when this object is disabled or
    /// destroyed, the action never runs. A room move's second half is then skipped and
    /// fadeAnimation stays true.
    /// </summary>
    private IEnumerator DelayMethod(float waitTime, System.Action action) 
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }

    /// <summary>
    /// Copies the RoomManager's current room state into saveData.roomManagerItem and does nothing
    /// if either is null. Parent and sub room are stored by object name and the two RoomItems by
    /// reference. A null source field leaves the value saved earlier. Because MoveMainRoom only
    /// deactivates CurrentSubRoomRect and never clears it, rmCurrentSubRoomRectName keeps the name
    /// of the last sub room visited even after returning to a main room.
    /// </summary>
    private void SaveRoomManagerItem() 
    {
        if (saveData != null && saveData.roomManagerItem != null) {
            if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom != null) {
                saveData.roomManagerItem.rmCurrentParentRoomName = SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name;
            }
            if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect != null) {
                saveData.roomManagerItem.rmCurrentSubRoomRectName = SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.name;
            }
            if (SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem != null) {
                // After MoveMainRoom, LastRoomItem and CurrentRoomItem are the same object, so
                // both saved fields refer to it. After MoveSubRoom they can differ.
                saveData.roomManagerItem.rmLastRoomItem = SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem;
            }
            if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem != null) {
                saveData.roomManagerItem.rmCurrentRoomItem = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem;
            }
        }
    }
}
