/*
 * Manages the player's inventory and save state: loading the JSON save at startup, rebuilding the
 * current room from it, syncing saved item and hint records with their static tables, drawing the
 * inventory slots, reacting to taps on them, and writing the save back. LoadProcess is the entry
 * point: it initialises the tables, hooks the Saver events, loads or creates saveData, restores
 * its dictionaries from serialized strings, then either restores the saved room or builds the
 * starting room, and finally redraws the inventory and move buttons. saveData is the state shared
 * by every method here; both save methods turn the bool and int dictionaries into string fields
 * before Saver.Save, because LoadProcess rebuilds the dictionaries only from those strings.
 * Selection state (selectedItemIndex, lastSelectedItemIndex, selectedItemFlag,
 * chainSelectedItemFlag, currentSelectedItem) is shared by TouchItemInList and
 * CancelSelectedItemInList.
 */
using SaveGameFree;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Undoes every pending action. It walks actionItems from the end so that RemoveAt(i) never
    /// shifts an entry not yet visited, and it also clears removeActionFromRefreshPopup.
    /// </summary>
    private void RemoveAllActionItems()
    {
        for (int i = actionItems.Count - 1; i >= 0; i--)
        {
            ActionItem actionItem = actionItems[i];
            // Only actions flagged as moving something have their object and collider put back at
            // their stored default positions.
            if (actionItem.actionNeedPosition)
            {
                actionItem.actionObject.transform.position = new Vector3(actionItem.actionDefaultObjectPosition.x, actionItem.actionDefaultObjectPosition.y, actionItem.actionDefaultObjectPosition.z);
                actionItem.actionCollider.transform.position = new Vector3(actionItem.actionDefaultColliderPosition.x, actionItem.actionDefaultColliderPosition.y, actionItem.actionDefaultColliderPosition.z);
            }
            // A null or empty sound code means the action has no sound, so StopSoundEffect is
            // called only with a real code.
            if (actionItem.actionSoundCode != null && !actionItem.actionSoundCode.Equals(string.Empty))
            {
                StopSoundEffect(actionItem.actionSoundCode);
            }
            actionItems.RemoveAt(i);
        }
        actionItems.Clear();
        removeActionFromRefreshPopup = false;
    }
    /// <summary>
    /// Undoes one action by code in the same way RemoveAllActionItems does: it restores positions,
    /// stops the sound and removes the entry. Code "ac007" returns at once, so entries with that
    /// code are never removed here.
    /// </summary>
    private void RemoveActionItemFromId(string actionId)
    {
        if (actionId.Equals("ac007"))
        {
            return;
        }

        // The scan runs from the end and breaks on the first match, so with duplicate codes only
        // the entry with the highest index is removed.
        for (int i = actionItems.Count - 1; i >= 0; i--)
        {
            ActionItem actionItem = actionItems[i];
            if (actionItem.actionCode.Equals(actionId))
            {
                //位置を戻す
                if (actionItem.actionNeedPosition)
                {
                    actionItem.actionObject.transform.position = new Vector3(actionItem.actionDefaultObjectPosition.x, actionItem.actionDefaultObjectPosition.y, actionItem.actionDefaultObjectPosition.z);
                    actionItem.actionCollider.transform.position = new Vector3(actionItem.actionDefaultColliderPosition.x, actionItem.actionDefaultColliderPosition.y, actionItem.actionDefaultColliderPosition.z);
                }
                if (actionItem.actionSoundCode != null && !actionItem.actionSoundCode.Equals(string.Empty))
                {
                    StopSoundEffect(actionItem.actionSoundCode);
                }
                actionItems.RemoveAt(i);
                break;
            }
        }
    }

    //PopupDialogを複数表示実験
    public void OnGestureDrag(GestureInfo info)
    {
    }
    public void OnGestureFlick(GestureInfo info)
    {
    }

    /// <summary>
    /// Redraws the inventory slots under content, each slot holding "Image", "Text",
    /// "BackgroundImage" and "Frame" children. It returns the Image of the slot matching item so
    /// the caller can focus it, or null when no slot matches. allRefresh picks between an
    /// incremental update for one item and a full rebuild from saveData.itemDatas.
    /// </summary>
    private Image RefreshItemListDisplay(bool allRefresh, bool alreadyExist, KeyItem item)
    {
        Image focusImageAtItem = null;
        bool focusImageFound = false;
        // Incremental mode dereferences item, so it needs a non-null item. With alreadyExist it
        // rewrites the count of the visible slot showing that icon (for example keyCount 3 shows
        // "3"). Otherwise it fills the first hidden slot with the item's icon.
        if (!allRefresh)
        {
            for (int i = 0; i < content.childCount; i++)
            {
                RectTransform image = content.GetChild(i).Find("Image") as RectTransform;

                // Slots are matched by sprite name, which works only because every fill below
                // renames the sprite to the icon file name.
                if (alreadyExist && image.gameObject.activeInHierarchy && image.GetComponent<Image>().sprite.name.Equals(item.keyIconFileName))
                {
                    RectTransform textCount = content.GetChild(i).Find("Text") as RectTransform;
                    Text text = textCount.GetComponent<Text>();
                    text.text = item.keyCount.ToString();

                    if (!textCount.gameObject.activeInHierarchy)
                    {
                        textCount.gameObject.SetActive(true);
                    }
                    focusImageAtItem = content.GetChild(i).Find("Image").GetComponent<Image>();
                    focusImageFound = true;
                    break;
                }
                else if (!alreadyExist && !image.gameObject.activeInHierarchy)
                {
                    image.GetComponent<Image>().sprite = spriteAtlasItem.GetSprite(item.keyIconFileName);
                    // The sprite is renamed to the icon file name so later passes can identify the
                    // slot's item by sprite name.
                    image.GetComponent<Image>().sprite.name = item.keyIconFileName;
                    image.gameObject.SetActive(true);
                    focusImageAtItem = content.GetChild(i).Find("Image").GetComponent<Image>();
                    focusImageFound = true;
                    break;
                }
            }
        }
        else
        {
            // Full mode first empties every visible slot, clearing its sprite, hiding its count
            // text and hiding the image, so that slots past the current item count end up blank.
            for (int i = 0; i < content.childCount; i++)
            {
                RectTransform image = content.GetChild(i).Find("Image") as RectTransform;
                if (image.gameObject.activeSelf)
                {
                    image.GetComponent<Image>().sprite = null;
                    RectTransform textCount = content.GetChild(i).Find("Text") as RectTransform;
                    Text text = textCount.GetComponent<Text>();
                    text.text = string.Empty;
                    textCount.gameObject.SetActive(false);
                    
                    image.gameObject.SetActive(false);
                }
            }

            // Slots are refilled in saveData.itemDatas order, up to the smaller of the item count
            // and the slot count, so items beyond the last slot are not drawn.
            for (int i = 0; i < saveData.itemDatas.Count && i < content.childCount; i++)
            {
                RectTransform image = content.GetChild(i).Find("Image") as RectTransform;
                KeyItem savedItem = saveData.itemDatas[i];
                image.GetComponent<Image>().sprite = spriteAtlasItem.GetSprite(savedItem.keyIconFileName);
                image.GetComponent<Image>().sprite.name = savedItem.keyIconFileName;
                // Only the first matching slot is kept as the focus. The match drops the last
                // character of the saved icon name and compares it with the item's full name or
                // with the item's name minus its last character. For example, saved "abc2" and
                // item "abc1" both reduce to "abc" and match.
                if (!focusImageFound && item != null)
                {
                    string savedIconName = savedItem.keyIconFileName;
                    string itemKeyIconFileName = item.keyIconFileName;
                    if (savedIconName.Substring(0, savedIconName.Length - 1).Equals(itemKeyIconFileName) || savedIconName.Substring(0, savedIconName.Length - 1).Equals(itemKeyIconFileName.Substring(0, itemKeyIconFileName.Length - 1)))
                    {
                        focusImageAtItem = content.GetChild(i).Find("Image").GetComponent<Image>();
                        focusImageFound = true;
                    }
                }

                RectTransform textCount = content.GetChild(i).Find("Text") as RectTransform;
                Text text = textCount.GetComponent<Text>();
                // A count is shown only for stacks of two or more. A count of 1 leaves the text
                // empty, though the Text object is still activated.
                if (savedItem.keyCount >= 2)
                {
                    text.text = savedItem.keyCount.ToString();
                }
                else
                {
                    text.text = string.Empty;
                }
                
                if (!textCount.gameObject.activeInHierarchy)
                {
                    textCount.gameObject.SetActive(true);
                }

                image.gameObject.SetActive(true);
            }
        }

        // This final pass runs in both modes and gives each slot a background by state:
        // "bg_item02" while its image is active and "bg_item01" while it is empty.
        for (int i = 0; i < content.childCount; i++)
        {
            RectTransform image = content.GetChild(i).Find("Image") as RectTransform;
            Image background = content.GetChild(i).Find("BackgroundImage").GetComponent<Image>();
            
            if (image.gameObject.activeSelf)
            {
                //(恒久的でないと想定)未設定ならば設定する
                if (!background.name.Equals("bg_item02"))
                {
                    background.sprite = spriteAtlasParts.GetSprite("bg_item02");
                    background.sprite.name = "bg_item02";
                }
            }
            else
            {
                //(恒久的でないと想定)未設定ならば設定する
                if (!background.name.Equals("bg_item01"))
                {
                    background.sprite = spriteAtlasParts.GetSprite("bg_item01");
                    background.sprite.name = "bg_item01";
                }
            }
        }

        // LoadProcess passes item as null, so a full rebuild from there always returns null.
        return focusImageAtItem;
    }

    public void OnDestroy()
    {
        
    }

    /// <summary>
    /// Returns true only when saveData exists and its saved flag is set. Among these methods, only
    /// SaveProcess with allInitProcess false sets that flag, so a save written by
    /// SaveProcessAtFirst alone still counts as absent.
    /// </summary>
    private bool CheckSaveDataExist()
    {
        bool verifyCheckSave = false;
        if (saveData == null || (saveData != null && !saveData.saved))
        {
            verifyCheckSave = false;
        }
        else
        {
            verifyCheckSave = true;
        }
        return verifyCheckSave;
    }

    /// <summary>
    /// Startup sequence. The tables are initialised first because RefreshItemInfo and the hint
    /// merge below read KeyItems.keyItems and HintItems.hintItems.
    /// </summary>
    private void LoadProcess()
    {
        //predefine
        StoryItems.InitProcess();
        KeyItems.InitProcess();
        RoomItems.InitProcess();
        SpareItems.InitProcess();
        GimmickItems.InitProcess();
        ObjectItems.InitProcess();
        HintItems.InitProcess();

        // The handlers are attached before Initialize and Load, so events raised by this load
        // already reach them.
        Saver.OnSaved += Saver_OnSaved;
        Saver.OnLoaded += Saver_OnLoaded;
        Saver.Initialize(FormatType.JSON);
        // "SAVE_V1.0.0" is the same key both save methods write to, and changing it in only one
        // place would split loading from saving. When nothing can be loaded, a fresh SaveData is
        // used.
        saveData = Saver.Load<SaveData>("SAVE_V1.0.0");
        if (saveData == null)
        {
            saveData = new SaveData();
        }

        //Dictionaryのデシリアライズ
        if (saveData.serizlizedGameBoolDatas != null && !saveData.serizlizedGameBoolDatas.Equals(string.Empty))
        {
            // Refreshes the display data of saved items from the KeyItems table before anything
            // draws them.
            saveData.gameBoolDatas = DictionaryExtensions.LoadDict(saveData.gameBoolDatas, saveData.serizlizedGameBoolDatas);
            saveData.serizlizedGameBoolDatas = string.Empty;
        }
        if (saveData.serizlizedGameIntDatas != null && !saveData.serizlizedGameIntDatas.Equals(string.Empty))
        {
            saveData.gameIntDatas = DictionaryExtensions.LoadDict(saveData.gameIntDatas, saveData.serizlizedGameIntDatas);
            saveData.serizlizedGameIntDatas = string.Empty;
        }

        //アイテム情報を更新
        RefreshItemInfo();

        // A debug switch runs AllInitProcess here, before the saved room is restored.
        if (DebugAllInit)
        {
            AllInitProcess();
        }

        //ゲーム開始時のデータセットを行う(ルーム削除、作成、アイテム削除、セーブ初期化込み)※全初期化時も同様
        if (saveData != null && saveData.roomManagerItem != null && saveData.roomManagerItem.rmCurrentParentRoomName != null && !saveData.roomManagerItem.rmCurrentParentRoomName.Equals(string.Empty))
        {
            //情報ロード
            //既存のロードのバージョンを上げた時(または一度でも)に行動済みフラグがたっていたものはカーテンの行動もリセットされるため再度フラグを再チェック

            if (saveData.gameBoolDatas.TryGetValueEx("ke007", false))
            {
                // A saved parent room name exists, so the saved room is restored. The "ke007" and
                // "ke035" flags are the ones TouchItemInList sets while item014 or item039 is
                // selected; they are cleared first so the restored room is drawn with both off.
                saveData.gameBoolDatas.AddOrReplace("ke007", false);
            }

            if (saveData.gameBoolDatas.TryGetValueEx("ke035", false))
            {
                saveData.gameBoolDatas.AddOrReplace("ke035", false);
            }

            //RoomManagerに取得したルームを登録→描画更新
            GameObject tempParentRoom = null;
            GameObject tempSubRoom = null;

            // Whatever rooms sit under BaseRoom are destroyed before the saved room is built.
            // Unity's Destroy takes effect at the end of the frame, so both briefly coexist.
            foreach (Transform child in SingletonMonoBehaviour<RoomManager>.Instance.BaseRoom.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            tempParentRoom = CreateRoom(saveData.roomManagerItem.rmCurrentParentRoomName);

            // The sub room is found by name among the new parent's children. If the name is
            // missing, tempSubRoom stays null and RoomManager keeps its earlier sub room
            // reference.
            if (tempParentRoom != null && tempParentRoom.transform.Find(saveData.roomManagerItem.rmCurrentSubRoomRectName) != null)
            {
                tempSubRoom = tempParentRoom.transform.Find(saveData.roomManagerItem.rmCurrentSubRoomRectName).gameObject;
            }

            if (tempParentRoom != null)
            {
                SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom = tempParentRoom;
                // The rooms are kept inactive while buttons and objects are refreshed and are
                // activated only afterwards, so the player never sees a half-updated room.
                SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.SetActive(false);
                if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect != null)
                {
                    SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.SetActive(false);
                }
                //RoomManagerに取得したルームを登録
                SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom = tempParentRoom;
                if (tempSubRoom != null)
                {
                    SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect = tempSubRoom;
                }
                //RoomManagerに取得した前後の部屋を登録
                SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem = saveData.roomManagerItem.rmLastRoomItem;
                SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem = saveData.roomManagerItem.rmCurrentRoomItem;
                // The room label uses the Japanese name when the system language is Japanese, and
                // the English name otherwise.
                RoomNameText.text = Application.systemLanguage.ToString() == "Japanese" ? SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameJP : SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameEN;

                //ボタン更新(描画反映前)
                RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
                //戻る→進むボタンを押した時のチェックがうまくいかない場合回避

                SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.SetActive(true);
                // A sub room is refreshed and shown only when the current room item says it has
                // one and it was actually found.
                if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.subRoomFlag && SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect != null)
                {
                    RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.transform);
                    SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.SetActive(true);
                }
            }
        }
        //起動初期データが存在しない場合はsaveDataに追加を試みる(ルーム削除、作成、アイテム削除、セーブ初期化込み)
        if (!CheckSaveDataExist() || /*初期化ルーム、アイテムが不正な場合も初期化ルーム、アイテム作成とセーブ初期化を試みる*/saveData.roomManagerItem.rmCurrentRoomItem.roomId.Equals(string.Empty))
        {
            // Starts a new game when no saved flag is set or the saved current room id is empty. A
            // save written only by SaveProcessAtFirst has saved false, so it is restored by the
            // branch above and then replaced here by this fresh start.
            foreach (Transform child in SingletonMonoBehaviour<RoomManager>.Instance.BaseRoom.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            // The last room is blanked so that no previous room or sub room is carried into the
            // new game.
            SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.roomId = string.Empty;
            SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.leftRoomId = string.Empty;
            SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.backRoomId = string.Empty;
            SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.rightRoomId = string.Empty;
            SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.subRoomFlag = false;

            // "bg_game01_01" serves both as the room item key for RoomManager and as the prefab
            // name loaded by CreateRoom.
            SingletonMonoBehaviour<RoomManager>.Instance.RefreshCurrentRoomItem("bg_game01_01");
            if (Application.systemLanguage.ToString() == "Japanese")
            {
                RoomNameText.text = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameJP;
            }
            else
            {
                RoomNameText.text = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameEN;
            }
            SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom = CreateRoom("bg_game01_01");

            // Clears any inventory selection. CancelSelectedItemInList also resets
            // lastSelectedItemIndex to 0.
            CancelSelectedItemInList(lastSelectedItemIndex);
            selectedItemFlag = false;
            chainSelectedItemFlag = false;

            // All three popups are hidden and both queues emptied. actionItems is cleared
            // directly, so unlike RemoveAllActionItems no positions are restored and no sounds are
            // stopped.
            popupDialog1.SetActive(false);
            popupDialog2.SetActive(false);
            popupDialog3.SetActive(false);

            popupItems.Clear();
            actionItems.Clear();

            // The last parent room is set to the same object as the current one, since there is no
            // earlier room.
            SingletonMonoBehaviour<RoomManager>.Instance.LastParentRoom = SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom;
            SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.SetActive(true);
            RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
            
            // Hint progress restarts from the table. The list is new, but HintItem is a reference
            // type, so it holds the same HintItem objects as the table.
            saveData.hintDatas = new List<HintItem>(HintItems.hintItems);
            RectTransform scrollViews = HintDialog.transform.Find("Container/Items/ScrollViews") as RectTransform;
            SelectHintController hintController = scrollViews.GetComponent<SelectHintController>();
            // The hint dialog is collapsed, its list and detail scroll positions reset, and its
            // unlock data reset.
            hintController.ButtonClickForBack(); //最小化
            hintController.ResetScrollPositionForParentList();
            hintController.ResetScrollPositionForParentDetail();
            hintController.ResetUnlockDataForParentList();

            // With AutoSave, the room state is saved and the save file written. SaveProcessAtFirst
            // leaves the saved flag false.
            if (AutoSave)
            {
                SaveRoomManagerItem();
                SaveProcessAtFirst();
            }
        }
        else
        {
            //ヒント情報をプロジェクトから参照し、状態だけ入れ替える
            for (int i = 0; i < HintItems.hintItems.Count; i ++)
            {
                // For an existing save, each table hint updates the text of the saved hint with
                // the same hintId, while the saved hint keeps its own progress fields. Saved hints
                // whose id is no longer in the table are left in place.
                HintItem tableHint = HintItems.hintItems[i];

                bool foundInSave = false;
                HintItem savedHint = null;
                for (int j = 0; j < saveData.hintDatas.Count; j++)
                {
                    savedHint = saveData.hintDatas[j];
                    if (savedHint.hintId.Equals(tableHint.hintId))
                    {
                        savedHint.hintDescriptionJP = tableHint.hintDescriptionJP;
                        savedHint.hintDescriptionEN = tableHint.hintDescriptionEN;
                        savedHint.hintAnswerDescriptionJP = tableHint.hintAnswerDescriptionJP;
                        savedHint.hintAnswerDescriptionEN = tableHint.hintAnswerDescriptionEN;

                        foundInSave = true;
                        break;
                    }
                }
                // A table hint that the save does not hold yet is added to it.
                if (!foundInSave)
                {
                    saveData.hintDatas.Add(tableHint);
                }
            }
        }

        // Rebuilds every inventory slot from saveData. The returned focus image is not needed
        // here.
        RefreshItemListDisplay(true, false, null);

        // Move buttons are refreshed last, after the room and inventory are in place.
        RefreshMoveButtons(); //パネルによるステイト状態が変わる(クリア後閉じてない等)
    }

    /// <summary>
    /// For each saved item, copies the icon, names, descriptions and synthesis and material id
    /// lists from the first table entry with the same keyId. Saved fields not listed here, such as
    /// keyCount, stay as loaded. Saved items with no table entry are left untouched.
    /// </summary>
    private void RefreshItemInfo()
    {
        for (int i = 0; i < saveData.itemDatas.Count; i++)
        {
            KeyItem savedItem = saveData.itemDatas[i];
            for (int j = 0; j < KeyItems.keyItems.Count; j++)
            {
                KeyItem tableItem = KeyItems.keyItems[j];
                if (savedItem.keyId.Equals(tableItem.keyId))
                {
                    savedItem.keyIconFileName = tableItem.keyIconFileName;
                    savedItem.keyNameJP = tableItem.keyNameJP;
                    savedItem.keyNameEN = tableItem.keyNameEN;
                    savedItem.keyDescriptionJP = tableItem.keyDescriptionJP;
                    savedItem.keyDescriptionEN = tableItem.keyDescriptionEN;
                    savedItem.keySynthesisItemIdList = tableItem.keySynthesisItemIdList;
                    savedItem.keyMaterialItemIdList = tableItem.keyMaterialItemIdList;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Writes the save with freshly serialized dictionaries but leaves the saved flag as it is.
    /// </summary>
    public void SaveProcessAtFirst() //初回のみセーブデータを作る方向に(初回ロード時データ作る時もこの方針)
    {
        if (saveData != null)
        {
            //Dictionaryのシリアライズ
            saveData.serizlizedGameBoolDatas = saveData.gameBoolDatas.SaveDict();
            saveData.serizlizedGameIntDatas = saveData.gameIntDatas.SaveDict();

            Saver.Save(saveData, "SAVE_V1.0.0");
        }
    }

    /// <summary>
    /// With allInitProcess false, it serializes the dictionaries and marks the save as real. With
    /// true, it writes saveData as it stands, including whatever the string fields hold, which is
    /// empty right after LoadProcess has consumed them.
    /// </summary>
    public void SaveProcess(bool allInitProcess)
    {
        if (saveData != null)
        {
            if (!allInitProcess)
            {
                //Dictionaryのシリアライズ
                saveData.serizlizedGameBoolDatas = saveData.gameBoolDatas.SaveDict();
                saveData.serizlizedGameIntDatas = saveData.gameIntDatas.SaveDict();

                //セーブを実行
                if (!saveData.saved)
                {
                    saveData.saved = true;
                }
            }

            Saver.Save(saveData, "SAVE_V1.0.0");
        }
    }

    /// <summary>
    /// Removes only the first KeyItem-type entry found from the start of popupItems. Other entries
    /// keep their order.
    /// </summary>
    private void RemovePopupItem1InForeground()
    {
        for (int i = 0; i < popupItems.Count; i ++)
        {
            PopupItem popupItem = popupItems[i];
            if (popupItem.popupType == (int)PopupType.KeyItem)
            {
                popupItems.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Handles a tap on inventory slot index. The first tap selects the item, a second tap on the
    /// same slot opens it in popup 1, and a third closes it and drops the selection. Selecting
    /// item014 or item039 also toggles the room flags "ke007" and "ke035".
    /// </summary>
    public void TouchItemInList(int index)
    {
        //バグ対策でのポップアップリストおよびポップ表示の整理(再生中移動後に再生中カット捨てられた場合)
        if (MessageArea != null && MessageArea.activeInHierarchy && popupDialog2 != null && !popupDialog2.activeInHierarchy && popupDialog1 != null && !popupDialog1.activeInHierarchy && popupDialog3 != null && !popupDialog3.activeInHierarchy)
        {
            //アウトマット中は処理をキャンセル
            if (GetItemTypeInForegroundPopup() == (int)PopupType.PrologueMessage)
            {
                return;
            }

            // This cleanup runs while the message area is shown with all three dialogs hidden, and
            // not while a PrologueMessage is in front. If every queued popup is a plain Message,
            // the queue is drained and the area hidden. The while loop relies on each
            // RefreshForPopupContents(true) call removing at least one entry.
            bool onlyMessagePopups = true;
            for (int i = 0; i < popupItems.Count; i ++)
            {
                PopupItem popupItem = popupItems[i];
                if (popupItem.popupType != (int)PopupType.Message)
                {
                    onlyMessagePopups = false;
                    break;
                }
            }

            if (onlyMessagePopups)
            {
                while (popupItems.Count > 0) RefreshForPopupContents(true);
                MessageArea.SetActive(false); //(不要処理の可能性あり)
            }
        }

        // Taps are ignored while an item is being obtained or while the popup 3 message is open.
        if (gettingItemFlag)
        {
            return;
        }

        //メッセージ中は処理をキャンセル
        if (popupDialog3 != null && popupDialog3.activeInHierarchy)
        {
            return;
        }

        // Taps on empty slots past the item count do nothing. For example, with 3 items, slot
        // index 5 is ignored.
        if (saveData.itemDatas.Count > index)
        {
            Image focusImageAtItem = content.GetChild(index).Find("Image").GetComponent<Image>();
            selectedItemIndex = index;
            KeyItem tappedItem = saveData.itemDatas[index];

            //データがあるときのみ選択状態に変える
            if (focusImageAtItem != null && focusImageAtItem.IsActive())
            {
                // The highlight frame moves from the previously selected slot to this one. After a
                // cancel, lastSelectedItemIndex is 0, so the frame hidden first is slot 0's.
                RectTransform focusAtBeforeItem = content.GetChild(lastSelectedItemIndex).Find("Frame") as RectTransform;
                focusAtBeforeItem.gameObject.SetActive(false);
                focusAtBeforeItem = content.GetChild(index).Find("Frame") as RectTransform;
                focusAtBeforeItem.gameObject.SetActive(true);

                // Trace for one slot: the first tap goes to the else branch and sets
                // selectedItemFlag. The second tap loads the item prefab into popup 1 and, since
                // no chain is active and the popup item equals the selection, reopens the popup
                // and sets chainSelectedItemFlag. The third tap finds the chain set, closes popup
                // 1 if open and cancels the selection.
                if (selectedItemFlag && selectedItemIndex == lastSelectedItemIndex)
                {
                    //2回連続で同じものを押した場合の処理※そもそも←が移動の場合
                    ChangeItemInPopupDialog1(tappedItem.keyId);

                    //カテゴリのチェーンだった時は開く
                    //以下の場合はポップアップをやり直し(閉じた後に同じカテゴリで開く)
                    KeyItem lastItem = null;
                    // The same slot is tapped twice, so this is the item just tapped, passed on to
                    // reopen popup 1.
                    if (saveData.itemDatas.Count > selectedItemIndex)
                    {
                        lastItem = saveData.itemDatas[selectedItemIndex];
                    }
                    if (!chainSelectedItemFlag && currentItemInPopup != null && currentSelectedItem != null && currentItemInPopup.keyId.Equals(currentSelectedItem.keyId))
                    {
                        //アイコン再表示
                        RemovePopupItem1InForeground();
                        PrepareOpenItemInPopupDialog1(lastItem, false, false);
                        OpenPopupArea();
                        chainSelectedItemFlag = true;
                    }
                    else //３つ押されて４つ目は最初のアイテムを表示する場合
                    {
                        if (popupDialog1 != null && popupDialog1.activeInHierarchy)
                        {
                            RefreshForPopupContents(true);
                        }
                        CancelSelectedItemInList(lastSelectedItemIndex);
                        selectedItemFlag = false;
                        chainSelectedItemFlag = false;
                    }
                }
                else
                {
                    // A first tap, or a tap on a different slot, makes that item the current
                    // selection and starts a new tap sequence without a chain.
                    if (saveData.itemDatas.Count > selectedItemIndex)
                    {
                        currentSelectedItem = saveData.itemDatas[selectedItemIndex];
                    }
                    selectedItemFlag = true;
                    chainSelectedItemFlag = false;
                }

                // Opening the item in a popup and merely selecting it play different sounds.
                if (chainSelectedItemFlag)
                {
                    PlaySoundEffect("se_openitem");
                }
                else
                {
                    PlaySoundEffect("se_selectitem");
                }
            }

            // Remembered even when the slot image was inactive, so the next tap's frame handling
            // starts from here.
            lastSelectedItemIndex = index;

            //比較しやすいようアイテムid取ったときにハサミのボタンとか光らせる
            if (tappedItem.keyId.Equals("item014"))
            {
                // item014 and item039 each own one flag: selecting item014 turns "ke007" on and
                // "ke035" off, item039 does the reverse, and deselecting either turns both off.
                // The room is then redrawn so the change shows.
                if (selectedItemFlag)
                {
                    if (!saveData.gameBoolDatas.TryGetValueEx("ke007", false))
                    {
                        saveData.gameBoolDatas.AddOrReplace("ke007", true);
                    }
                    if (saveData.gameBoolDatas.TryGetValueEx("ke035", false))
                    {
                        saveData.gameBoolDatas.AddOrReplace("ke035", false);
                    }
                }
                else
                {
                    if (saveData.gameBoolDatas.TryGetValueEx("ke007", false))
                    {
                        saveData.gameBoolDatas.AddOrReplace("ke007", false);
                    }
                    if (saveData.gameBoolDatas.TryGetValueEx("ke035", false))
                    {
                        saveData.gameBoolDatas.AddOrReplace("ke035", false);
                    }
                }
                RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
            }
            else if (tappedItem.keyId.Equals("item039"))
            {
                if (selectedItemFlag)
                {
                    if (saveData.gameBoolDatas.TryGetValueEx("ke007", false))
                    {
                        saveData.gameBoolDatas.AddOrReplace("ke007", false);
                    }
                    if (!saveData.gameBoolDatas.TryGetValueEx("ke035", false))
                    {
                        saveData.gameBoolDatas.AddOrReplace("ke035", true);
                    }
                }
                else
                {
                    if (saveData.gameBoolDatas.TryGetValueEx("ke007", false))
                    {
                        saveData.gameBoolDatas.AddOrReplace("ke007", false);
                    }
                    if (saveData.gameBoolDatas.TryGetValueEx("ke035", false))
                    {
                        saveData.gameBoolDatas.AddOrReplace("ke035", false);
                    }
                }
                RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
            }
            else
            {
                // Any other item turns both flags off. The room is redrawn only if one of them was
                // actually on, which avoids a needless refresh.
                bool refreshRoom = false;
                if (saveData.gameBoolDatas.TryGetValueEx("ke007", false))
                {
                    saveData.gameBoolDatas.AddOrReplace("ke007", false);
                    refreshRoom = true;
                }
                if (saveData.gameBoolDatas.TryGetValueEx("ke035", false))
                {
                    saveData.gameBoolDatas.AddOrReplace("ke035", false);
                    refreshRoom = true;
                }
                if (refreshRoom)
                {
                    RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
                }
            }
        }
    }

    /// <summary>
    /// Hides the highlight frame of slot index if it is shown and clears all selection state.
    /// lastSelectedItemIndex returns to 0, which is the slot the next tap's frame handling starts
    /// from.
    /// </summary>
    private void CancelSelectedItemInList(int index)
    {
        RectTransform focusAtBeforeItem = content.GetChild(index).Find("Frame") as RectTransform;
        if (focusAtBeforeItem != null && focusAtBeforeItem.gameObject.activeInHierarchy)
        {
            focusAtBeforeItem.gameObject.SetActive(false);
        }
        currentSelectedItem = null;
        selectedItemFlag = false;
        chainSelectedItemFlag = false;
        lastSelectedItemIndex = 0;
    }

    /// <summary>
    /// Shows the child named eventIdSuffix inside the newest item in popup 1 and returns true when
    /// that child exists. The event passes if it has no requirement, no item is selected, or the
    /// selected item's keyId equals the requirement. Every visible child of that item is hidden
    /// first, so an unknown suffix leaves all of them hidden and returns false.
    /// </summary>
    private bool ChangeStateOfItemInPopupDialog1(EventItem receivedEventItem)
    {
        bool findEvent = false;

        bool requirementCheck = true;
        //ポップ見てる時にこっち押されるとメソッド反応しないの付け足し
        if (!receivedEventItem.eventRequirementId.Equals(string.Empty) && currentSelectedItem != null && !currentSelectedItem.keyId.Equals(receivedEventItem.eventRequirementId))
        {
            requirementCheck = false;
        }

        if (requirementCheck)
        {
            RectTransform items = popupDialog1.transform.Find("Container/Items") as RectTransform;
            if (items != null && items.childCount > 0)
            {
                Transform lastItem = items.GetChild(items.childCount - 1);

                foreach (Transform tempFrame in lastItem)
                {
                    if (tempFrame.gameObject.activeInHierarchy)
                    {
                        tempFrame.gameObject.SetActive(false);
                    }
                }
                
                if (lastItem.Find(receivedEventItem.eventIdSuffix) != null)
                {
                    lastItem.Find(receivedEventItem.eventIdSuffix).gameObject.SetActive(true);
                    findEvent = true;
                }
            }
        }

        return findEvent;
    }

    /// <summary>
    /// Works like ChangeStateOfItemInPopupDialog1, but on the "EventArea" of the last child under
    /// popup 2's "Container/Spares", and takes the requirement and suffix as plain strings.
    /// </summary>
    private bool ChangeStateOfObjectInPopupDialog2(string receivedRequirementId, string receivedEventIdSuffix)
    {
        bool findEvent = false;

        bool requirementCheck = true;
        //贅肉だが突然見つけたので追加
        if (!receivedRequirementId.Equals(string.Empty) && currentSelectedItem != null && !currentSelectedItem.keyId.Equals(receivedRequirementId))
        {
            requirementCheck = false;
        }

        if (requirementCheck)
        {
            RectTransform spare = popupDialog2.transform.Find("Container/Spares") as RectTransform;
            Transform lastItem = spare.GetChild(spare.childCount - 1);
            RectTransform eventArea = lastItem.Find("EventArea") as RectTransform;
            if (eventArea != null && eventArea.childCount > 0)
            {
                foreach (Transform tempFrame in eventArea)
                {
                    if (tempFrame.gameObject.activeInHierarchy)
                    {
                        tempFrame.gameObject.SetActive(false);
                    }
                }
                
                if (eventArea.Find(receivedEventIdSuffix) != null)
                {
                    eventArea.Find(receivedEventIdSuffix).gameObject.SetActive(true);
                    findEvent = true;
                }
            }
        }

        return findEvent;
    }

    /// <summary>
    /// Builds a room from the Resources prefab "Prefabs/" plus roomId, attaches it to BaseRoom
    /// keeping the prefab's local transform, and returns it inactive, or returns null when no such
    /// prefab exists. Every direct child of the room must have a "Canvas" child, whose worldCamera
    /// is set to mainCamera.
    /// </summary>
    private GameObject CreateRoom(string roomId)
    {
        GameObject resultObj = null;

        //オブジェクト生成(シーン更新を動的生成中に実施した場合の修正)
        GameObject prefab = (GameObject)Resources.Load("Prefabs/" + roomId);
        if (prefab != null)
        {
            GameObject createdObj = Instantiate(prefab);
            // Naming the instance exactly roomId instead of keeping Instantiate's clone name lets
            // callers find the room's inner child through transform.Find(room.name).
            createdObj.name = roomId;
            createdObj.transform.SetParent(SingletonMonoBehaviour<RoomManager>.Instance.BaseRoom.transform, false);
            createdObj.SetActive(false);
            foreach (Transform child in createdObj.transform)
            {
                child.Find("Canvas").GetComponent<Canvas>().worldCamera = mainCamera;
            }
            resultObj = createdObj;
        }
        return resultObj;
    }

    /// <summary>
    /// Replaces the content of popup 1 with the prefab named imageName and records the matching
    /// KeyItems entry as currentItemInPopup, or null when no keyId equals imageName. The old
    /// children are destroyed only at the end of the frame, but the new instance is appended after
    /// them, so ChangeStateOfItemInPopupDialog1, which uses the last child, finds the new one.
    /// </summary>
    private void ChangeItemInPopupDialog1(string imageName)
    {
        if (popupDialog1 != null)
        {
            RectTransform items = popupDialog1.transform.Find("Container/Items") as RectTransform;
            foreach (Transform child in items)
            {
                GameObject.Destroy(child.gameObject);
            }

            GameObject prefab = (GameObject)Resources.Load("Prefabs/" + imageName);
            GameObject createdObj = Instantiate(prefab);
            createdObj.name = prefab.name;
            createdObj.transform.SetParent(items, false);

            currentItemInPopup = KeyItems.keyItems.Find(c => c.keyId.Equals(imageName));
        }
    }

}
