/*
 * Handles a run of tap interactions. Each CallKeyEvent method reacts to a tapped scene object,
 * usually by checking the currently selected inventory item and the tapped object's id, and
 * returns true only when the interaction took effect. Progress is kept as named flags in
 * saveData.gameBoolDatas, read with TryGetValueEx defaulting to false and written with
 * AddOrReplace, so flags set by earlier handlers gate later ones such as the switch groups and
 * doors. Feedback goes through PlaySoundEffect, CreatePopupItem followed by OpenPopupArea,
 * DelayMethod coroutines for delayed sounds and fades, and MoveMainRoom for changing backgrounds.
 * Text is Japanese when the system language is Japanese and English for every other language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SaveGameFree;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Uses item041 on whatever was tapped, since objectTransform is never read. Once ke015 is set,
    /// the method does nothing, shows no popup and returns false.
    /// </summary>
    bool CallKeyEvent015(Transform objectTransform)
    {
        bool result = false;

        if (!saveData.gameBoolDatas.TryGetValueEx("ke015", false))
        {
            // RemoveKeyItem sits last in the && chain, so the item is consumed only after every
            // other check passes. If it returns false, result stays false and the failure message
            // below shows.
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item041") &&
                            RemoveKeyItem(currentSelectedItem.keyId) == true)
            {
                result = true;
                PlaySoundEffect("se_barcode");

                string popupText = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "エアコンを「ON」に設定した。……窓が曇ってきた";
                }
                else
                {
                    popupText = "You turned on the AC.";
                }

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();
            }

            // Any failure leaves ke015 unset, so the player can try again. A failure means no
            // item, the wrong item or a failed removal, and all of them show the same message.
            if (result)
            {
                saveData.gameBoolDatas.AddOrReplace("ke015", true);
            }
            else
            {
                string popupText = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "エアコンは切れている。どこかにリモコンはないだろうか";
                }
                else
                {
                    popupText = "The air conditioner is off.";
                }

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();
            }
        }

        return result;
    }

    /// <summary>
    /// Reacts only after CallKeyEvent015 has set ke015. Before that it returns false and shows
    /// nothing.
    /// </summary>
    bool CallKeyEvent016(Transform objectTransform)
    {
        bool result = false;

        if (saveData.gameBoolDatas.TryGetValueEx("ke015", false))
        {
            string popupText = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                popupText = "曇った窓ガラスに「OUT」と書かれている";
            }
            else
            {
                popupText = "「O」、「U」、「T」";
            }

            CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

            OpenPopupArea();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Places item025 on object049 and consumes it. ke017, set on success, is the flag every switch
    /// handler below checks. Unlike CallKeyEvent015, a failure shows no popup.
    /// </summary>
    bool CallKeyEvent017(Transform objectTransform)
    {
        bool result = false;

        // Drops the last character of the sprite name to get the object id, so a sprite named
        // object049o gives object049. The name must have at least one character or Substring
        // throws.
        var objectSpriteId = objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - "o".Length);
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && objectItem != null && objectItem.objectId != null && currentSelectedItem.keyId.Equals("item025") && objectItem.objectId.Equals("object049") &&
                            RemoveKeyItem(currentSelectedItem.keyId) == true)
            {
                result = true;
                PlaySoundEffect("se_putstep");

                string popupText = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "ゴンドラの「バッテリー」をセットした";
                }
                else
                {
                    popupText = "You set up battery.";
                }

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();
                // Opaque white makes the Image show its sprite in its own colors once the item is
                // placed.
                objectTransform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }

            if (result)
            {
                saveData.gameBoolDatas.AddOrReplace("ke017", true);
            }
        }

        return result;
    }

    /// <summary>
    /// The 018, 019 and 020 handlers form three sets of three switches, all gated on ke017, and
    /// each plays the switch sound first whatever the outcome. In each set one handler returns true
    /// without changing room, while the other two call MoveMainRoom with bg_game13_01, bg_game13_02
    /// or bg_game13_03.
    /// </summary>
    bool CallKeyEvent018A(Transform objectTransform)
    {
        bool result = false;

        PlaySoundEffect("se_switch1");

        if (saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            result = true;
        }
        else
        {
            string popupText = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                popupText = "ゴンドラの電源が切れている";
            }
            else
            {
                popupText = "Gondola is off.";
            }

            CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

            OpenPopupArea();
        }

        return result;
    }

    /// <summary>
    /// Moves to bg_game13_02 once ke017 is set. Otherwise it shows the same power-off message as
    /// CallKeyEvent018A.
    /// </summary>
    bool CallKeyEvent018B(Transform objectTransform)
    {
        bool result = false;

        PlaySoundEffect("se_switch1");

        if (saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            result = true;

            MoveMainRoom("bg_game13_02");
        }
        else
        {
            string popupText = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                popupText = "ゴンドラの電源が切れている";
            }
            else
            {
                popupText = "Gondola is off.";
            }

            CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

            OpenPopupArea();
        }

        return result;
    }

    /// <summary>
    /// Needs two flags. Without ke017 the power-off message shows. With ke017 but not ke021 the
    /// limiter message shows. Only with both does it move to bg_game13_03.
    /// </summary>
    bool CallKeyEvent018C(Transform objectTransform)
    {
        bool result = false;

        PlaySoundEffect("se_switch1");

        if (saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke021", false))
            {
                result = true;

                MoveMainRoom("bg_game13_03");
            }
            else
            {
                string popupText = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "ゴンドラのリミッターを解除しなければならないようだ";
                }
                else
                {
                    popupText = "Remove limiter of gondola.";
                }

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();
            }
        }
        else
        {
            string popupText = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                popupText = "ゴンドラの電源が切れている";
            }
            else
            {
                popupText = "Gondola is off.";
            }

            CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

            OpenPopupArea();
        }

        return result;
    }

    /// <summary>
    /// Unlike the 018 set, the 019 and 020 handlers show no message when ke017 is unset. They only
    /// play the switch sound and return false.
    /// </summary>
    bool CallKeyEvent019A(Transform objectTransform)
    {
        bool result = false;

        PlaySoundEffect("se_switch1");

        if (saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            result = true;

            MoveMainRoom("bg_game13_01");
        }

        return result;
    }

    /// <summary>
    /// Returns true without changing room; it is the 019 set's counterpart of CallKeyEvent018A.
    /// </summary>
    bool CallKeyEvent019B(Transform objectTransform)
    {
        bool result = false;

        PlaySoundEffect("se_switch1");

        if (saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Same gating as CallKeyEvent018C, but with ke017 unset it shows no power-off message.
    /// </summary>
    bool CallKeyEvent019C(Transform objectTransform)
    {
        bool result = false;

        PlaySoundEffect("se_switch1");

        if (saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke021", false))
            {
                result = true;

                MoveMainRoom("bg_game13_03");
            }
            else
            {
                string popupText = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "ゴンドラのリミッターを解除しなければならないようだ";
                }
                else
                {
                    popupText = "Remove limiter of gondola.";
                }

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();
            }
        }

        return result;
    }

    bool CallKeyEvent020A(Transform objectTransform)
    {
        bool result = false;

        PlaySoundEffect("se_switch1");

        if (saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            result = true;

            MoveMainRoom("bg_game13_01");
        }

        return result;
    }

    bool CallKeyEvent020B(Transform objectTransform)
    {
        bool result = false;

        PlaySoundEffect("se_switch1");

        if (saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            result = true;

            MoveMainRoom("bg_game13_02");
        }

        return result;
    }

    /// <summary>
    /// Returns true without changing room, like CallKeyEvent019B.
    /// </summary>
    bool CallKeyEvent020C(Transform objectTransform)
    {
        bool result = false;

        PlaySoundEffect("se_switch1");

        if (saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Unlocks a door by using item026 on object033. On success it consumes the item and sets
    /// ke022, which CallKeyEvent024 checks before letting the player through. It also sets spare025
    /// and a flag for this one object.
    /// </summary>
    bool CallKeyEvent022(EventItem thisEventItem, Transform objectTransform)
    {
        bool result = false;

        // Same id derivation as CallKeyEvent017: the final character of the Image's sprite name is
        // dropped.
        var objectSpriteId = objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - "o".Length);
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke022", false))
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && objectItem != null && currentSelectedItem.keyId.Equals("item026") && objectItem.objectId.Equals("object033") &&
                    RemoveKeyItem(currentSelectedItem.keyId))
            {
                result = true;

                PlaySoundEffect("se_key1");

                // The door-open sound starts 0.5 seconds after the key sound, so the two play one
                // after the other.
                StartCoroutine(DelayMethod(0.5f, () =>
                {
                    PlaySoundEffect("se_dooropen");
                }));

                string popupText = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "倉庫(北側)への扉のカギを開けた";
                }
                else
                {
                    popupText = "You unlocked the door.";
                }

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("spare025", true);
                saveData.gameBoolDatas.AddOrReplace("ke022", true);

                // The flag key joins four parts with single spaces: the names of
                // linkedBackgroundObjectForPopup's great-grandparent, its parent and the object
                // itself, then the object id, giving for example A B C object033. The key
                // therefore depends on whatever linkedBackgroundObjectForPopup holds when this
                // runs.
                if (!saveData.gameBoolDatas.TryGetValueEx(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " +
                    linkedBackgroundObjectForPopup.gameObject.name + " " + objectItem.objectId, false))
                {
                    saveData.gameBoolDatas.AddOrReplace(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " +
                        linkedBackgroundObjectForPopup.gameObject.name + " " + objectItem.objectId, true);
                }
            }
        }

        if (result)
        {
            // The fades wait 1.3 seconds, which is after the popup and the 0.5-second door sound.
            // The first fades the grandparent of eventLinkedObject1's transform, the second the
            // linked background object.
            StartCoroutine(DelayMethod(1.3f, () =>
            {
                thisEventItem.eventLinkedObject1.transform.parent.parent.GetComponent<EventFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                linkedBackgroundObjectForPopup.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
            }));
        }
        else
        {
            // This branch runs whenever result is false, including when ke022 was already set.
            // Later taps therefore play the locked sound and show the object's own description.
            PlaySoundEffect("se_doorlocked");

            string description = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                if (objectItem != null && objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
                {
                    description = objectItem.objectDescriptionJP;
                }
            }
            else
            {
                if (objectItem != null && objectItem.objectDescriptionEN != null && !objectItem.objectDescriptionEN.Equals(string.Empty))
                {
                    description = objectItem.objectDescriptionEN;
                }
            }

            // If the description for the current language is missing or empty, only the sound
            // plays and no popup opens.
            if (description != null && !description.Equals(string.Empty))
            {
                CreatePopupItem(true, (int)PopupType.Message, description, false, false, null, null, null, null);

                OpenPopupArea();
            }
        }

        return result;
    }

    /// <summary>
    /// Cuts object052 with item019 without consuming it. The item is removed only once ke023, ke029
    /// and ke039 are all set, and CallKeyEvent029 applies the same three-flag test.
    /// </summary>
    bool CallKeyEvent023(Transform objectTransform)
    {
        bool result = false;

        var objectSpriteId = objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - "o".Length);
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke023", false))
        {
            // A null objectItem skips everything, including the description popup, and returns
            // false.
            if (objectItem != null)
            {
                if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item019") && objectItem.objectId.Equals("object052"))
                {
                    result = true;

                    PlaySoundEffect("se_clean");

                    string popupText = string.Empty;

                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        popupText = "ネットを切り裂いた……";
                    }
                    else
                    {
                        popupText = "You cut the web.";
                    }

                    CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                    OpenPopupArea();

                    // The tapped object fades out 1.5 seconds after the popup opens.
                    StartCoroutine(DelayMethod(1.5f, () =>
                    {
                        objectTransform.transform.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
                    }));
                }

                if (result)
                {
                    saveData.gameBoolDatas.AddOrReplace("ke023", true);

                    // Builds the same kind of composite key as CallKeyEvent022, but from
                    // objectTransform's own hierarchy rather than linkedBackgroundObjectForPopup.
                    if (!saveData.gameBoolDatas.TryGetValueEx(objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " +
                        objectTransform.gameObject.name + " " + objectItem.objectId, false))
                    {
                        saveData.gameBoolDatas.AddOrReplace(objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " +
                            objectTransform.gameObject.name + " " + objectItem.objectId, true);
                    }

                    // Refreshes the child of the current parent room that carries the room's own
                    // name. It runs after the flags are written, so the refresh reads the updated
                    // values.
                    RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));

                    // ke023 was set just above, so the item is removed only if ke029 and ke039 are
                    // also already true.
                    if (saveData.gameBoolDatas.TryGetValueEx("ke023", false) && saveData.gameBoolDatas.TryGetValueEx("ke029", false) &&
                                    saveData.gameBoolDatas.TryGetValueEx("ke039", false))
                    {
                        RemoveKeyItem("item019");
                    }
                }
                else
                {
                    string description = string.Empty;

                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        if (objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
                        {
                            description = objectItem.objectDescriptionJP;
                        }
                    }
                    else
                    {
                        if (objectItem.objectDescriptionEN != null && !objectItem.objectDescriptionEN.Equals(string.Empty))
                        {
                            description = objectItem.objectDescriptionEN;
                        }
                    }

                    if (description != null && !description.Equals(string.Empty))
                    {
                        CreatePopupItem(true, (int)PopupType.Message, description, false, false, null, null, null, null);

                        OpenPopupArea();
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The passage opens only after CallKeyEvent022 has set ke022; without it a cannot-open message
    /// shows and the result is false.
    /// </summary>
    bool CallKeyEvent024(Transform objectTransform)
    {
        bool result = false;

        if (saveData.gameBoolDatas.TryGetValueEx("ke022", false))
        {
            result = true;

            MoveMainRoom("bg_game09_01");
        }
        else
        {
            string popupText = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                popupText = "こちら側からは開けられないようだ";
            }
            else
            {
                popupText = "You can't unlock this door.";
            }

            CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

            OpenPopupArea();
        }

        return result;
    }

    /// <summary>
    /// Places the ladder item017 on object054 and shows it by making the SpriteRenderer opaque.
    /// CallKeyEvent025S reverses this.
    /// </summary>
    bool CallKeyEvent025(Transform objectTransform)
    {
        bool result = false;

        // SpriteRenderer objects use the full sprite name as the id; no character is dropped as in
        // the Image-based handlers.
        var objectSpriteId = objectTransform.GetComponent<SpriteRenderer>().sprite.name;
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke025", false))
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && objectItem != null && objectItem.objectId != null && currentSelectedItem.keyId.Equals("item017") &&
                                objectItem.objectId.Equals("object054"))
            {
                // The result comes from RemoveKeyItem; the sound and popup below run even if
                // removal fails, but the ladder shows only once it is placed.
                result = RemoveKeyItem(currentSelectedItem.keyId);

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

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();
                if (result)
                {
                    objectTransform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                }
            }

            if (result)
            {
                saveData.gameBoolDatas.AddOrReplace("ke025", true);
            }
        }

        return result;
    }

    /// <summary>
    /// Takes the ladder back. Once ke025 is set, AddKeyItem returns item017 to the inventory. On
    /// success the sprite becomes fully transparent and ke025 is reset to false, so CallKeyEvent025
    /// can place the ladder again. If AddKeyItem returns false, nothing changes.
    /// </summary>
    bool CallKeyEvent025S(Transform objectTransform)
    {
        bool result = false;

        if (saveData.gameBoolDatas.TryGetValueEx("ke025", false))
        {
            result = AddKeyItem("item017", false, false);

            if (result)
            {
                objectTransform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                OpenPopupArea();
                saveData.gameBoolDatas.AddOrReplace("ke025", false);
            }
        }

        return result;
    }
    /// <summary>
    /// Same as CallKeyEvent025 but for object059 and flag ke026. Both spots use the one item017:
    /// placing it removes it from the inventory and taking it back adds it again, so the ladder
    /// moves between the two spots.
    /// </summary>
    bool CallKeyEvent026(Transform objectTransform)
    {
        bool result = false;

        var objectSpriteId = objectTransform.GetComponent<SpriteRenderer>().sprite.name;
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke026", false))
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && objectItem != null && objectItem.objectId != null && currentSelectedItem.keyId.Equals("item017") &&
                        objectItem.objectId.Equals("object059"))
            {
                result = RemoveKeyItem(currentSelectedItem.keyId);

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

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();
                if (result)
                {
                    objectTransform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                }
            }

            if (result)
            {
                saveData.gameBoolDatas.AddOrReplace("ke026", true);
            }
        }

        return result;
    }

    /// <summary>
    /// Mirror of CallKeyEvent025S for ke026 and the object059 ladder spot.
    /// </summary>
    bool CallKeyEvent026S(Transform objectTransform)
    {
        bool result = false;

        if (saveData.gameBoolDatas.TryGetValueEx("ke026", false))
        {
            result = AddKeyItem("item017", false, false);

            if (result)
            {
                objectTransform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                OpenPopupArea();
                saveData.gameBoolDatas.AddOrReplace("ke026", false);
            }
        }

        return result;
    }

    /// <summary>
    /// Opens a door by using item013 on object060 without consuming the item. item013 is removed
    /// only once ke006, ke027 and ke040 are all set.
    /// </summary>
    bool CallKeyEvent027(EventItem thisEventItem, Transform objectTransform)
    {
        bool result = false;

        var objectSpriteId = objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - "o".Length);
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke027", false))
        {
            if (objectItem != null && currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item013") && objectItem.objectId.Equals("object060"))
            {
                result = true;

                PlaySoundEffect("se_hook");

                StartCoroutine(DelayMethod(0.5f, () =>
                {
                    PlaySoundEffect("se_gondola");
                }));

                string popupText = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "バールを使って屋根裏への扉のカギを開けた";
                }
                else
                {
                    popupText = "You unlocked the door.";
                }

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("ke027", true);
            }
        }

        if (result)
        {
            StartCoroutine(DelayMethod(0.5f, () =>
            {
                thisEventItem.eventLinkedObject1.transform.GetComponent<EventFader>().FadeOut(false, 1f, false, "y", 0f, true, "x", 4f);
            }));

            // The refresh runs at once, while the fade of eventLinkedObject1 queued above starts
            // only after 0.5 seconds.
            RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));

            // ke027 was just set, so only ke006 and ke040 decide whether item013 is removed.
            if (saveData.gameBoolDatas.TryGetValueEx("ke006", false) && saveData.gameBoolDatas.TryGetValueEx("ke027", false) &&
                        saveData.gameBoolDatas.TryGetValueEx("ke040", false))
            {
                RemoveKeyItem("item013");
            }
        }
        else
        {
            string description = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                if (objectItem != null && objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
                {
                    description = objectItem.objectDescriptionJP;
                }
            }
            else
            {
                if (objectItem != null && objectItem.objectDescriptionEN != null && !objectItem.objectDescriptionEN.Equals(string.Empty))
                {
                    description = objectItem.objectDescriptionEN;
                }
            }

            if (description != null && !description.Equals(string.Empty))
            {
                CreatePopupItem(true, (int)PopupType.Message, description, false, false, null, null, null, null);

                OpenPopupArea();
            }
        }

        return result;
    }
    /// <summary>
    /// Follows the same pattern as CallKeyEvent022 but uses item031 on object063. It consumes the
    /// item, sets spare029, ke028 and the composite per-object flag, and starts the fades after 0.5
    /// seconds. A failure plays se_doorclose instead of the locked sound.
    /// </summary>
    bool CallKeyEvent028(EventItem thisEventItem, Transform objectTransform)
    {
        bool result = false;

        var objectSpriteId = objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - "o".Length);
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke028", false))
        {
            if (objectItem != null && currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item031") &&
                            objectItem.objectId.Equals("object063") && RemoveKeyItem(currentSelectedItem.keyId))
            {
                result = true;

                PlaySoundEffect("se_openbox2");

                string popupText = string.Empty;

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    popupText = "コンテナ4の扉のカギを開けた";
                }
                else
                {
                    popupText = "You unlocked the door.";
                }

                CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("spare029", true);
                saveData.gameBoolDatas.AddOrReplace("ke028", true);

                if (!saveData.gameBoolDatas.TryGetValueEx(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " +
                    linkedBackgroundObjectForPopup.gameObject.name + " " + objectItem.objectId, false))
                {
                    saveData.gameBoolDatas.AddOrReplace(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " + linkedBackgroundObjectForPopup.parent.name + " " +
                        linkedBackgroundObjectForPopup.gameObject.name + " " + objectItem.objectId, true);
                }
            }
        }

        if (result)
        {
            StartCoroutine(DelayMethod(0.5f, () =>
            {
                thisEventItem.eventLinkedObject1.transform.parent.parent.GetComponent<EventFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                linkedBackgroundObjectForPopup.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
            }));
        }
        else
        {
            PlaySoundEffect("se_doorclose");

            string description = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                if (objectItem != null && objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
                {
                    description = objectItem.objectDescriptionJP;
                }
            }
            else
            {
                if (objectItem != null && objectItem.objectDescriptionEN != null && !objectItem.objectDescriptionEN.Equals(string.Empty))
                {
                    description = objectItem.objectDescriptionEN;
                }
            }

            if (description != null && !description.Equals(string.Empty))
            {
                CreatePopupItem(true, (int)PopupType.Message, description, false, false, null, null, null, null);

                OpenPopupArea();
            }
        }

        return result;
    }

    /// <summary>
    /// Cuts the rope by using item019 on object066. ke029 is written right away, before the sound,
    /// so the item-removal test below already counts this call.
    /// </summary>
    bool CallKeyEvent029(EventItem thisEventItem, Transform objectTransform)
    {
        bool result = false;

        var objectSpriteId = objectTransform.GetComponent<SpriteRenderer>().sprite.name;
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke029", false))
        {
            if (objectItem != null && currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item019") && objectItem.objectId.Equals("object066"))
            {
                result = true;
                saveData.gameBoolDatas.AddOrReplace("ke029", true);
                PlaySoundEffect("se_rope");
            }
        }

        if (result)
        {
            // After 0.5 seconds eventLinkedObject1 fades out and eventLinkedObject2 fades in, so
            // one object replaces the other on screen.
            StartCoroutine(DelayMethod(0.5f, () =>
            {
                thisEventItem.eventLinkedObject1.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
                thisEventItem.eventLinkedObject2.GetComponent<EventFader>().FadeIn();
            }));

            string popupText = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                popupText = "死骸を吊るしているロープを切った";
            }
            else
            {
                popupText = "You cut the rope";
            }

            CreatePopupItem(true, (int)PopupType.Message, popupText, false, false, null, null, null, null);

            OpenPopupArea();

            // Same three-flag test as CallKeyEvent023. ke029 is true by now, so the removal
            // depends on ke023 and ke039.
            if (saveData.gameBoolDatas.TryGetValueEx("ke023", false) && saveData.gameBoolDatas.TryGetValueEx("ke029", false) &&
                   saveData.gameBoolDatas.TryGetValueEx("ke039", false))
            {
                RemoveKeyItem("item019");
            }
        }
        else
        {
            // Unlike the other handlers, a failure shows fixed text rather than the object's
            // description. It also shows when ke029 was already set, because that path leaves
            // result false too.
            string description = string.Empty;

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                description = "動物の死骸がロープで吊るされている";
            }
            else
            {
                description = "Dead animal is hung with rope.";
            }

            CreatePopupItem(true, (int)PopupType.Message, description, false, false, null, null, null, null);

            OpenPopupArea();
        }

        return result;
    }

    /// <summary>
    /// Triggers once, from object069 alone: it sets ke030 and hides the sprite by setting its alpha
    /// to 0. Later taps return false without any feedback.
    /// </summary>
    bool CallKeyEvent030(Transform objectTransform)
    {
        bool result = false;

        var objectSpriteId = objectTransform.GetComponent<SpriteRenderer>().sprite.name;
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke030", false))
        {
            // No item is needed: tapping the lever alone triggers it.
            if (objectItem != null && objectItem.objectId != null && objectItem.objectId.Equals("object069"))
            {
                result = true;

                PlaySoundEffect("se_putstep");

                List<string> messages = new List<string>();

                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    messages.Add(("レバーを下げると、二階の通路辺りから物音が聞こえた"));
                }
                else
                {
                    messages.Add(("You heard sound from second floor aisle."));
                }

                // The message goes through CreateAndOpenMessages with PopupType.PrologueMessage,
                // unlike the single popups elsewhere.
                CreateAndOpenMessages((int)PopupType.PrologueMessage, messages);

                objectTransform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            }

            if (result)
            {
                saveData.gameBoolDatas.AddOrReplace("ke030", true);
            }
        }

        return result;
    }
}
