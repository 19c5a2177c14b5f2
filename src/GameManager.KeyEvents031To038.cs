/*
 * Handles the key-item events numbered 031 to 038, plus the touch, color and exception checks kept
 * beside them in the GameManager partial class. Each event from 031 to 037 reads its own progress
 * flag from saveData.gameBoolDatas and skips the item check once that flag is true. Otherwise it
 * compares currentSelectedItem.keyId with the tapped object's id; a match consumes the item
 * through RemoveKeyItem, plays a sound, shows a message popup and records the flag. Every popup is
 * built with CreatePopupItem and then shown with OpenPopupArea, and delayed effects run through
 * StartCoroutine(DelayMethod(...)). CallKeyEvent038 reads the flag that CallKeyEvent037 writes, so
 * the helicopter can only be boarded after the chain is cut.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SaveGameFree;

public partial class GameManager
{
    #region GAME01
    /// <summary>
    /// Feeding event on a SpriteRenderer object: only item035 used on object074 counts as success.
    /// The sound, popup and ke031 flag follow whatever RemoveKeyItem returns; only the fade-out
    /// waits for a true result. Returns false when the flag was already set, so a second tap does
    /// nothing.
    /// </summary>
    private bool CallKeyEvent031(Transform objectTransform)
    {
        bool requirementPassResult = false;
        // The whole sprite name is the object id; Image-based events strip the final character.
        var thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<SpriteRenderer>().sprite.name);

        // TryGetValueEx with a default of false treats a missing key as not yet done. A fresh save
        // therefore enters this block.
        if (saveData.gameBoolDatas.TryGetValueEx("ke031", false) == false)
        {
            // Every null guard has to pass before any id comparison. If no item is selected or the
            // sprite name maps to no object, control goes to the hunger message in the outer else
            // instead.
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && thisObjectItem != null && thisObjectItem.objectId != null)
            {
                if (currentSelectedItem.keyId.Equals("item035") && thisObjectItem.objectId.Equals("object074"))
                {
                    // requirementPassResult takes RemoveKeyItem's result, so the fade-out below
                    // depends on the item really being removed.
                    requirementPassResult = RemoveKeyItem(currentSelectedItem.keyId);
                    PlaySoundEffect("se_gondola");
                    var popupDescription = string.Empty;

                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupDescription = "エサを食べた謎の生物はみるみる溶けていった";
                    }
                    else
                    {
                        popupDescription = "Creature melted.";
                    }
                    // CreatePopupItem only builds the message; OpenPopupArea then shows it. This
                    // pair repeats for every popup in the file.
                    this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                    OpenPopupArea();
                    // Once this flag is true, the check above skips the whole method, and the
                    // creature cannot be fed twice.
                    saveData.gameBoolDatas.AddOrReplace("ke031", true);
                }
                else if (currentSelectedItem.keyId.Equals("item033") && thisObjectItem.objectId.Equals("object074"))
                {
                    // Only a Japanese system language gets a message for the plain-food case. Any
                    // other language gets no popup here and the method returns false.
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        var popupDescription = "普通のエサでは、謎の生物をどうすることもできない";
                        this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                        OpenPopupArea();
                    }
                }
                else
                {
                    // Covers any other selected item, or item035/item033 used on a different
                    // object. As above, the hint appears only when the system language is
                    // Japanese.
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        var popupDescription = "食べられる物を与えてみよう";
                        this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                        OpenPopupArea();
                    }
                }

                //フェードアウト
                if (requirementPassResult)
                {
                    // The fade is deferred by 0.5 through DelayMethod, so the popup and sound
                    // start first. The lambda captures objectTransform, so that object must still
                    // carry an EventFader when the delay ends.
                    StartCoroutine(
                        DelayMethod(
                        0.5f, () =>
                        {
                            objectTransform.GetComponent<EventFader>().FadeOut(false, 1f, false, "z");
                        }
                        ));
                }
            }
            else
            {
                // Reached when the selection or the object lookup is missing. It plays the same
                // sound as the success path but leaves the flag unset.
                PlaySoundEffect("se_gondola");

                //謎の生物にメッセージ
                var popupDescription = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupDescription = "謎の生物は腹を空かせているようだ";
                }
                else
                {
                    popupDescription = "Mysterious creature is hungry.";
                }
                this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                OpenPopupArea();
            }
        }

        return requirementPassResult;
    }

    /// <summary>
    /// Cage-door unlock: item036 on object076. On success it sets both ke032 and spare033 and fades
    /// two linked objects. Every other case, including a flag that was already set, falls to the
    /// else branch, which plays the door-close sound and shows the object's own description.
    /// </summary>
    private bool CallKeyEvent032(EventItem thisEventItem, Transform objectTransform)
    {
        bool requirementPassResult = false;
        // The id is the sprite name minus its last character. For example, a sprite named
        // "object076a" yields "object076"; a name that is one character or shorter would make
        // Substring fail.
        var thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        // Unlike the other events, a true flag does not end the method here. requirementPassResult
        // stays false, so the failure branch below still runs.
        if (saveData.gameBoolDatas.TryGetValueEx("ke032", false) == false)
        {
            if (thisObjectItem != null)
            {
                if (currentSelectedItem != null && currentSelectedItem.keyId != null &&
                    currentSelectedItem.keyId.Equals("item036") && thisObjectItem.objectId.Equals("object076"))
                {
                    // The success sound, the popup and the save changes below all run only when
                    // RemoveKeyItem reports true.
                    requirementPassResult = RemoveKeyItem(currentSelectedItem.keyId);

                    if (requirementPassResult)
                    {
                        PlaySoundEffect("se_key1");
                        StartCoroutine(DelayMethod(0.5f, () =>
                        {
                            PlaySoundEffect("se_openbox2");
                        }));

                        var popupDescription = string.Empty;

                        if (Application.systemLanguage.ToString() == "Japanese")
                        {
                            popupDescription = "鉄格子の扉のカギを開けた";
                        }
                        else
                        {
                            popupDescription = "You unlocked the door.";
                        }

                        //ポップアップ
                        CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                        OpenPopupArea();

                        //セーブ情報変更
                        saveData.gameBoolDatas.AddOrReplace("spare033", true);
                        // spare033 is written together with ke032, so whatever reads spare033 sees
                        // the door as open from this point on.
                        saveData.gameBoolDatas.AddOrReplace("ke032", true);

                        // The key joins four names with single spaces:
                        // linkedBackgroundObjectForPopup's great-grandparent, its parent, the
                        // object itself, and the object id. For example, "A B C object076". This
                        // needs the popup background to sit at least three levels deep, and it
                        // writes the key only if it is still absent or false.
                        if (!saveData.gameBoolDatas.TryGetValueEx($"{linkedBackgroundObjectForPopup.parent.parent.parent.name} {linkedBackgroundObjectForPopup.parent.name} {linkedBackgroundObjectForPopup.gameObject.name} {thisObjectItem.objectId}", false))
                        {
                            saveData.gameBoolDatas.AddOrReplace($"{linkedBackgroundObjectForPopup.parent.parent.parent.name} {linkedBackgroundObjectForPopup.parent.name} {linkedBackgroundObjectForPopup.gameObject.name} {thisObjectItem.objectId}", true);
                        }
                    }
                }//kagiを開けられたかどうか確認終わり
            }
        }

        //フェードアウト
        if (requirementPassResult)
        {
            StartCoroutine(
                DelayMethod(
                0.5f, () =>
                {
                    // eventLinkedObject1's grandparent fades on the "y" setting and the popup
                    // background fades on "z". Both must carry an EventFader.
                    thisEventItem.eventLinkedObject1.transform.parent.parent.GetComponent<EventFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                    linkedBackgroundObjectForPopup.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
                }
                ));
        }
        else
        {
            // Runs for a wrong item, no item, or a door already opened. The description popup
            // appears only when the object exists and has text in the chosen language.
            PlaySoundEffect("se_doorclose");

            var popupDescription = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                // Any system language other than Japanese falls through to the English
                // description.
                if (thisObjectItem != null && thisObjectItem.objectDescriptionJP != null && !thisObjectItem.objectDescriptionJP.Equals(""))
                {
                    popupDescription = thisObjectItem.objectDescriptionJP;
                }
            }
            else
            {
                if (thisObjectItem != null && thisObjectItem.objectDescriptionEN != null && !thisObjectItem.objectDescriptionEN.Equals(""))
                {
                    popupDescription = thisObjectItem.objectDescriptionEN;
                }
            }

            // An empty description shows no popup, so objects without text give only the sound.
            if (popupDescription != null && !popupDescription.Equals(string.Empty))
            {
                this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                OpenPopupArea();
            }
        }

        return requirementPassResult;
    }

    /// <summary>
    /// Places the black gear: item037 on object080. On a match, the sound, popup and hiding of the
    /// slot image happen before the flag is set, and ke033 is written only if RemoveKeyItem
    /// returned true.
    /// </summary>
    private bool CallKeyEvent033(Transform objectTransform)
    {
        bool requirementPassResult = false;
        var thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        if (saveData.gameBoolDatas.TryGetValueEx("ke033", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && thisObjectItem != null && thisObjectItem.objectId != null
                && currentSelectedItem.keyId.Equals("item037") && thisObjectItem.objectId.Equals("object080"))
            {
                requirementPassResult = RemoveKeyItem(currentSelectedItem.keyId);
                PlaySoundEffect("se_key1");
                var popupDescription = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupDescription = "「黒い歯車」をはめた";
                }
                else
                {
                    popupDescription = "You placed black gear.";
                }

                this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                OpenPopupArea();
                // An alpha of 0 leaves the Image in the hierarchy but makes it invisible.
                objectTransform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }

            // A wrong item or no item gives false with no popup or sound, and the flag stays unset
            // so the gear can be tried again.
            if (requirementPassResult)
            {//歯車を入れた
                saveData.gameBoolDatas.AddOrReplace("ke033", true);
            }
        }

        return requirementPassResult;
    }

    /// <summary>
    /// Same flow as CallKeyEvent033, with item032 on object079 and flag ke034. CallKeyEvent035 also
    /// accepts item032, and whichever event consumes it first removes it from the inventory.
    /// </summary>
    private bool CallKeyEvent034(Transform objectTransform)
    {
        bool requirementPassResult = false;
        var thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        if (saveData.gameBoolDatas.TryGetValueEx("ke034", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && thisObjectItem != null && thisObjectItem.objectId != null
                && currentSelectedItem.keyId.Equals("item032") && thisObjectItem.objectId.Equals("object079"))
            {
                requirementPassResult = RemoveKeyItem(currentSelectedItem.keyId);
                PlaySoundEffect("se_key1");
                var popupDescription = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupDescription = "「赤い歯車」をはめた";
                }
                else
                {
                    popupDescription = "You placed red gear.";
                }

                this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                OpenPopupArea();
                objectTransform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }

            if (requirementPassResult)
            {//歯車を入れた
                saveData.gameBoolDatas.AddOrReplace("ke034", true);
            }
        }

        return requirementPassResult;
    }

    /// <summary>
    /// Takes no object: any tap that reaches this event with item032 selected counts. Nothing plays
    /// and no popup appears on failure, and ke035 is set only after a successful removal.
    /// </summary>
    private bool CallKeyEvent035()
    {
        bool requirementPassResult = false;

        if (saveData.gameBoolDatas.TryGetValueEx("ke035", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null)
            {
                if (currentSelectedItem.keyId.Equals("item032"))
                {
                    requirementPassResult = RemoveKeyItem(currentSelectedItem.keyId);
                }
            }

            if (requirementPassResult)
            {
                PlaySoundEffect("se_key1");
                saveData.gameBoolDatas.AddOrReplace("ke035", true);

                var popupDescription = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupDescription = "金庫のカギを開けた";
                }
                else
                {
                    popupDescription = "You unlocked Safe.";
                }

                this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                OpenPopupArea();
            }
        }

        return requirementPassResult;
    }

    /// <summary>
    /// Places the white gear: item038 on object086. Success hides the two linked objects rather
    /// than the tapped one, then refreshes the room. Any failure while the flag is unset shows the
    /// "dent" hint.
    /// </summary>
    private bool CallKeyEvent036(EventItem thisEventItem, Transform objectTransform)
    {
        bool requirementPassResult = false;
        var thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        if (saveData.gameBoolDatas.TryGetValueEx("ke036", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && thisObjectItem != null && thisObjectItem.objectId != null
                && currentSelectedItem.keyId.Equals("item038") && thisObjectItem.objectId.Equals("object086"))
            {
                requirementPassResult = RemoveKeyItem(currentSelectedItem.keyId);

                if (requirementPassResult)
                {
                    PlaySoundEffect("se_key1");
                    StartCoroutine(
                        DelayMethod(
                        0.5f, () =>
                        {
                            PlaySoundEffect("se_barcode");
                        }));

                    var popupDescription = string.Empty;

                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupDescription = "「白い歯車」をはめてロックシステムの制御装置を起動した";
                    }
                    else
                    {
                        popupDescription = "You placed white gear.";
                    }

                    this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                    OpenPopupArea();
                    // Both eventLinkedObject1 and eventLinkedObject2 must have an Image; their
                    // alpha goes to 0 while the tapped object stays as it was.
                    thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                    thisEventItem.eventLinkedObject2.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                }
            }

            if (requirementPassResult)
            {//歯車を入れた
                saveData.gameBoolDatas.AddOrReplace("ke036", true);
                // transform.Find with the room's own name looks up a child of the current parent
                // room that has the same name. That child is what gets refreshed, so room contents
                // can react to the new ke036 flag.
                this.RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));
            }
            else
            {
                // Reached for no item, a wrong item, or a failed removal, but not once ke036 is
                // true, because the outer check skips everything then.
                var popupDescription = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupDescription = "何かをはめるためのくぼみがある";
                }
                else
                {
                    popupDescription = "There is dent.";
                }

                this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                OpenPopupArea();
            }
        }

        return requirementPassResult;
    }
    #endregion GAME01

    #region GAME02
    /// <summary>
    /// Cuts the helicopter chain: item040 on object089, on a SpriteRenderer object like
    /// CallKeyEvent031. Success hides the chain, sets ke037 and refreshes the room; failure shows
    /// the object's description in the current language.
    /// </summary>
    private bool CallKeyEvent037(Transform objectTransform)
    {
        bool requirementPassResult = false;
        var thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<SpriteRenderer>().sprite.name);

        if (saveData.gameBoolDatas.TryGetValueEx("ke037", false) == false)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && thisObjectItem != null && thisObjectItem.objectId != null
                && currentSelectedItem.keyId.Equals("item040") && thisObjectItem.objectId.Equals("object089"))
            {
                requirementPassResult = RemoveKeyItem(currentSelectedItem.keyId);

                if (requirementPassResult)
                {
                    PlaySoundEffect("se_key2");
                    var popupDescription = string.Empty;

                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupDescription = "ヘリコプターに繋がれている鎖を切った";
                    }
                    else
                    {
                        popupDescription = "You cut chain.";
                    }

                    this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                    OpenPopupArea();
                    // Hides the tapped chain sprite by setting its alpha to 0.
                    objectTransform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                }
            }

            if (requirementPassResult)
            {
                saveData.gameBoolDatas.AddOrReplace("ke037", true);
                // The ke037 flag written here is the one CallKeyEvent038 checks before boarding.
                this.RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));
            }
            else
            {
                // The description popup appears only when the object lookup succeeded and the text
                // for the chosen language is non-empty.
                var popupDescription = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    if (thisObjectItem != null && thisObjectItem.objectDescriptionJP != null && !thisObjectItem.objectDescriptionJP.Equals(""))
                    {
                        popupDescription = thisObjectItem.objectDescriptionJP;
                    }
                }
                else
                {
                    if (thisObjectItem != null && thisObjectItem.objectDescriptionEN != null && !thisObjectItem.objectDescriptionEN.Equals(""))
                    {
                        popupDescription = thisObjectItem.objectDescriptionEN;
                    }
                }

                if (popupDescription != null && !popupDescription.Equals(string.Empty))
                {
                    this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
                    OpenPopupArea();
                }
            }
        }

        return requirementPassResult;
    }

    /// <summary>
    /// Boarding gate for the helicopter. It reads ke037 and never writes a flag of its own, so it
    /// passes on every call after the chain is cut. On success it hides the UI and schedules the
    /// ending.
    /// </summary>
    private bool CallKeyEvent038()
    {
        bool requirementPassResult = false;

        // A false ke037 shows the "can't board" message and returns false, leaving the scene
        // untouched.
        if (saveData.gameBoolDatas.TryGetValueEx("ke037", false) == true)
        {
            requirementPassResult = true;
        }
        else
        {
            var popupDescription = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                popupDescription = "ヘリコプターは鎖で繋がれており、このままでは飛ばせない。";
            }
            else
            {
                popupDescription = "You can't board helicopter.";
            }

            this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
            OpenPopupArea();
        }


        if (requirementPassResult)
        {
            // The BGM switches at once, before touch is restricted and the UI is hidden.
            BgmManager.Instance.PlayImmediately("bgm_game02");

            // RestrictTouch comes before the header, footer, ads and move buttons are hidden, so
            // no further input lands while the sequence plays.
            RestrictTouch();
            PlaySoundEffect("se_move_main");
            HeaderArea.SetActive(false);
            FooterArea.SetActive(false);
            CloseAllAdView();
            HeaderAdArea.SetActive(false);
            FooterAdArea.SetActive(false);
            CloseAllMoveButtons();

            // Three coroutines start together with delays of 3.5, 5.0 and 10.0. The fade begins
            // first, the helicopter sound follows, and GoEnding runs last.
            StartCoroutine(
                DelayMethod(
                3.5f, () =>
                {
                    StartFadeAnimation(FadeAnimation.FADE_OUT_SL);
                }));

            StartCoroutine(
                DelayMethod(
                5.0f, () =>
                {
                    PlaySoundEffect("se_helicopter");
                }));

            StartCoroutine(
                DelayMethod(
                10.0f, () =>
                {
                    // GoEnding is reached only through this delayed call; the method itself
                    // returns true at once.
                    GoEnding();
                }));

        }
        return requirementPassResult;
    }
    #endregion GAME02

    //条件を満たしているか確認して、調べられるかどうかをEventItemo返す
    private bool CheckAvailableToTouch(string roomId, RectTransform rectTransform, EventItem eventItem)
    {
        // Touch is allowed by default. Only the four rooms checked below can block it, and only
        // for one specific event in each.
        bool availableToTouch = true;
        var popupDescription = string.Empty;

        // Each room branch follows one rule: block only while its progress flag (ke010, ke030,
        // ke025 or ke026) is unset and the selected item differs from
        // eventItem.eventRequirementId. Holding the required item lets the touch through.
        if (roomId.Equals("bg_game01_01"))
        {
            //ポスターのため
            if (eventItem != null && eventItem.eventType == EventType.LOOK_SPARE && eventItem.eventId.Equals("spare019"))
            {
                //梯子出現確認
                if (!saveData.gameBoolDatas.TryGetValueEx("ke010", false))
                {
                    // With no item selected the first test is already true, so the block applies
                    // without reading keyId.
                    if (currentSelectedItem == null || !currentSelectedItem.keyId.Equals(eventItem.eventRequirementId))
                    {
                        if (Application.systemLanguage.ToString() == "Japanese")
                        {
                            popupDescription = "高くて手が届かない。梯子でもあれば……";
                        }
                        else
                        {
                            popupDescription = "You can't reach it.";
                        }

                        availableToTouch = false;
                    }
                }
            }

        }
        else if (roomId.Equals("bg_game04_01"))
        {
            //ほうき取る
            if (eventItem != null && eventItem.eventType == EventType.GET_ITEM && eventItem.eventId.Equals("item014"))
            {
                //もらっていない
                if (!saveData.gameBoolDatas.TryGetValueEx("ke030", false))
                {
                    if (currentSelectedItem == null || !currentSelectedItem.keyId.Equals(eventItem.eventRequirementId))
                    {
                        if (Application.systemLanguage.ToString() == "Japanese")
                        {
                            popupDescription = "届かない。何か引っかける物でもあれば……";
                        }
                        else
                        {
                            popupDescription = "You can't reach it.";
                        }

                        availableToTouch = false;
                    }
                }
            }
        }
        else if (roomId.Equals("bg_game02_01"))
        {
            //秘密の扉を開ける
            if (eventItem != null && eventItem.eventType == EventType.MOVE_SUB_ROOM && eventItem.eventId.Equals("bg_game02_01a"))
            {
                //梯子で確認
                if (!saveData.gameBoolDatas.TryGetValueEx("ke025", false))
                {
                    if (currentSelectedItem == null || !currentSelectedItem.keyId.Equals(eventItem.eventRequirementId))
                    {
                        if (Application.systemLanguage.ToString() == "Japanese")
                        {
                            popupDescription = "高くて上れない。梯子でもあれば……";
                        }
                        else
                        {
                            popupDescription = "You can't reach it.";
                        }

                        availableToTouch = false;
                    }
                }
            }
        }
        else if (roomId.Equals("bg_game10_01"))
        {
            //ゴンドラ引っ掛けて降りてくる
            if (eventItem != null && eventItem.eventType == EventType.LOOK_SPARE && eventItem.eventId.Equals("spare028"))
            {
                //梯子で確認
                if (!saveData.gameBoolDatas.TryGetValueEx("ke026", false))
                {
                    if (currentSelectedItem == null || !currentSelectedItem.keyId.Equals(eventItem.eventRequirementId))
                    {
                        if (Application.systemLanguage.ToString() == "Japanese")
                        {
                            popupDescription = "高くて手が届かない。梯子でもあれば……";
                        }
                        else
                        {
                            popupDescription = "You can't reach it.";
                        }

                        availableToTouch = false;
                    }
                }
            }
        }

        // The popup appears only when touch was blocked and a message was set. In every branch
        // above, a block always comes with a message.
        if (!availableToTouch && !popupDescription.Equals(string.Empty))
        {
            this.CreatePopupItem(true, (int)PopupType.Message, popupDescription, false, false, null, null, null, null);
            OpenPopupArea();
        }
        return availableToTouch;
    }

    //移動可能か確認する
    private bool CheckAvailableToMove(string fromRoomId, string toRoomId)
    {
        // Returns true for every pair of rooms.
        return true;
    }

    /// <summary>
    /// Shows the object when available is true (alpha 1, white tint) and hides it otherwise (alpha
    /// 0). A SpriteRenderer takes precedence over an Image; an object with neither is left
    /// unchanged.
    /// </summary>
    private void ChangeColorForImageAndSprite(bool available, GameObject receivedObject)
    {
        if (available)
        {
            // GetComponent returns null when the component is missing, so these checks pick
            // whichever renderer type the object has.
            if (receivedObject.GetComponent<SpriteRenderer>() != null)
            {
                receivedObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
            else if (receivedObject.GetComponent<Image>() != null)
            {
                receivedObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
        }
        else
        {
            if (receivedObject.GetComponent<SpriteRenderer>() != null)
            {
                receivedObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            }
            else if (receivedObject.GetComponent<Image>() != null)
            {
                receivedObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
        }
    }

    //例外対象にあったら、それの対処
    private bool CheckAndSetupExceptedItem(string keyName, string roomId, GameObject itemObject)
    {
        // Returns false for every key, room and object.
        return false;
    }
}
