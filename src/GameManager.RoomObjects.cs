/*
 * Restores the saved state of a room's items and objects when the room is shown.
 * RefreshItemAndObjectInRoom scans every child named "Item" or "Object" under each event area of
 * the room. For each one it derives a sprite id from the current sprite and builds a key from the
 * room, area, child and sprite names. It reads that key from saveData.gameBoolDatas and hides the
 * child or swaps its sprite. CheckAndSetupExceptedObject holds per-room cases that call
 * ChangeColorForImageAndSprite from other flags. For three objects in spare021 it also removes key
 * items and writes flags, so showing a room can change the save data.
 */
using System.Text.RegularExpressions;
using SaveGameFree;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Picks a branch by the pair of sprite id and room name; only the first matching pair runs,
    /// and an unmatched pair changes nothing. Each branch reads one saved flag and passes true or
    /// false to ChangeColorForImageAndSprite. Most pass false once the flag is set, but some negate
    /// the test and some pass true once it is set, so copy the exact polarity when adding a case.
    /// </summary>
    private bool CheckAndSetupExceptedObject(string keyName, string roomId, GameObject exObject)
    {
        // This method always returns false, so callers always go on to apply the saved flag, even
        // for objects this method has just tinted.
        // The same key appears under more than one room ("object004" here and in "spare001",
        // "object060" in "bg_game10_01" and "spare028"). Each room needs its own branch, with the
        // same flag logic kept in step.
        if (keyName.Equals("object004") && roomId.Equals("bg_game01_01"))
        {
            // The negated test is paired with swapped branches, so the result matches the common
            // pattern: true while ke002 is unset, false once it is set.
            if (!saveData.gameBoolDatas.TryGetValueEx("ke002"))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object004") && roomId.Equals("spare001"))
        {
            if (!saveData.gameBoolDatas.TryGetValueEx("ke002"))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object006") && roomId.Equals("bg_game02_01"))
        {
            // Common pattern: false once the flag is set, true before. Objects 006, 007 and 008 in
            // this room each follow a different gimmick flag (001, 004 and 003).
            if (saveData.gameBoolDatas.TryGetValueEx("gimmick001"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object007") && roomId.Equals("bg_game02_01"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("gimmick004"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object008") && roomId.Equals("bg_game02_01"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("gimmick003"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object017") && roomId.Equals("bg_game06_02"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke005"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object018") && roomId.Equals("bg_game06_02"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke006"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object031") && roomId.Equals("bg_game07_01"))
        {
            // object031 and object023 both follow ke007, so setting that one flag changes both
            // objects in bg_game07_01 together.
            if (saveData.gameBoolDatas.TryGetValueEx("ke007"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object023") && roomId.Equals("bg_game07_01"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke007"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object037") && roomId.Equals("bg_game01_01"))
        {
            // Reversed polarity: true is passed once ke010 is set, the opposite of most branches.
            if (saveData.gameBoolDatas.TryGetValueEx("ke010"))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object042") && roomId.Equals("spare021"))
        {
            // Three states: without ke011 the object gets false; with ke011 but no gimmick009 it
            // gets true; with both flags the items are removed, the S flags are written and it
            // gets false.
            if (saveData.gameBoolDatas.TryGetValueEx("ke011"))
            {
                if (saveData.gameBoolDatas.TryGetValueEx("gimmick009"))
                {
                    // These writes run during a refresh, not on a player action, so just showing
                    // spare021 with both flags set changes the inventory and the save flags. The
                    // object043 and object044 branches run the same block, so any of the three
                    // objects refreshed with its own flag and gimmick009 set performs it.
                    RemoveKeyItem("item020");
                    RemoveKeyItem("item021");
                    RemoveKeyItem("item023");
                    saveData.gameBoolDatas.AddOrReplace("ke011S", true);
                    saveData.gameBoolDatas.AddOrReplace("ke012S", true);
                    saveData.gameBoolDatas.AddOrReplace("ke013S", true);
                    ChangeColorForImageAndSprite(false, exObject);
                }
                else
                {
                    ChangeColorForImageAndSprite(true, exObject);
                }
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object043") && roomId.Equals("spare021"))
        {
            // Same three-state rule as object042 but keyed on ke012; the removed items and the
            // written S flags are the same.
            if (saveData.gameBoolDatas.TryGetValueEx("ke012"))
            {
                if (saveData.gameBoolDatas.TryGetValueEx("gimmick009"))
                {
                    RemoveKeyItem("item020");
                    RemoveKeyItem("item021");
                    RemoveKeyItem("item023");
                    saveData.gameBoolDatas.AddOrReplace("ke011S", true);
                    saveData.gameBoolDatas.AddOrReplace("ke012S", true);
                    saveData.gameBoolDatas.AddOrReplace("ke013S", true);
                    ChangeColorForImageAndSprite(false, exObject);
                }
                else
                {
                    ChangeColorForImageAndSprite(true, exObject);
                }
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object044") && roomId.Equals("spare021"))
        {
            // Same rule again, keyed on ke013.
            if (saveData.gameBoolDatas.TryGetValueEx("ke013"))
            {
                if (saveData.gameBoolDatas.TryGetValueEx("gimmick009"))
                {
                    RemoveKeyItem("item020");
                    RemoveKeyItem("item021");
                    RemoveKeyItem("item023");
                    saveData.gameBoolDatas.AddOrReplace("ke011S", true);
                    saveData.gameBoolDatas.AddOrReplace("ke012S", true);
                    saveData.gameBoolDatas.AddOrReplace("ke013S", true);
                    ChangeColorForImageAndSprite(false, exObject);
                }
                else
                {
                    ChangeColorForImageAndSprite(true, exObject);
                }
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object029") && roomId.Equals("bg_game06_02"))
        {
            // object029 follows gimmick009, the flag that also triggers the spare021 removal, so
            // its state changes together with those three objects.
            if (saveData.gameBoolDatas.TryGetValueEx("gimmick009"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object065") && roomId.Equals("bg_game09_02"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke015"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object049") && roomId.Equals("spare024"))
        {
            // The test is negated but the branches are not swapped, so this is the reverse of the
            // common pattern: false while ke017 is unset, true once it is set. Objects 049, 057,
            // 056 and 055 in spare024 and bg_game13_01 to 03 all share this flag and rule.
            if (!saveData.gameBoolDatas.TryGetValueEx("ke017"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object057") && roomId.Equals("bg_game13_01"))
        {
            if (!saveData.gameBoolDatas.TryGetValueEx("ke017"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object056") && roomId.Equals("bg_game13_02"))
        {
            if (!saveData.gameBoolDatas.TryGetValueEx("ke017"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object055") && roomId.Equals("bg_game13_03"))
        {
            if (!saveData.gameBoolDatas.TryGetValueEx("ke017"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object052") && roomId.Equals("bg_game09_01"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke022"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object016") && roomId.Equals("bg_game02_02"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke022"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object054") && roomId.Equals("bg_game02_01"))
        {
            // Reversed polarity like object037: true once ke025 is set.
            if (saveData.gameBoolDatas.TryGetValueEx("ke025"))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object059") && roomId.Equals("bg_game10_01"))
        {
            // Reversed polarity: true once ke026 is set.
            if (saveData.gameBoolDatas.TryGetValueEx("ke026"))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object060") && roomId.Equals("bg_game10_01"))
        {
            // Negated test with swapped branches, so the result is the common one: true until
            // ke027 is set, then false.
            if (!saveData.gameBoolDatas.TryGetValueEx("ke027"))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object060") && roomId.Equals("spare028"))
        {
            if (!saveData.gameBoolDatas.TryGetValueEx("ke027"))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
        }
        else if (keyName.Equals("object063") && roomId.Equals("bg_game09_03"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke028"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object066") && roomId.Equals("bg_game11_01"))
        {
            // object066 and object067 both read ke029 with opposite polarity. When ke029 becomes
            // set, object066 switches from true to false and object067 switches from false to
            // true.
            if (saveData.gameBoolDatas.TryGetValueEx("ke029"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object067") && roomId.Equals("bg_game11_01"))
        {
            if (!saveData.gameBoolDatas.TryGetValueEx("ke029"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object069") && roomId.Equals("bg_game11_01"))
        {
            // ke030 drives two rooms. object069 here follows the common pattern, while object070
            // in bg_game08_01a gets the reverse.
            if (saveData.gameBoolDatas.TryGetValueEx("ke030"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object070") && roomId.Equals("bg_game08_01a"))
        {
            if (!saveData.gameBoolDatas.TryGetValueEx("ke030"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object076") && roomId.Equals("bg_game11_01"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke032"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object074") && roomId.Equals("bg_game11_01"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke031"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object080") && roomId.Equals("spare034"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke033"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object079") && roomId.Equals("spare034"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke034"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object032") && roomId.Equals("bg_game07_01"))
        {   
            // Reverse pattern shared by object032, object083 and object084 in bg_game07_01: false
            // while ke035 is unset, true once it is set.
            if (!saveData.gameBoolDatas.TryGetValueEx("ke035"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object083") && roomId.Equals("bg_game07_01"))
        {
            if (!saveData.gameBoolDatas.TryGetValueEx("ke035"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object084") && roomId.Equals("bg_game07_01"))
        {
            if (!saveData.gameBoolDatas.TryGetValueEx("ke035"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object086") && roomId.Equals("spare037"))
        {   
            // object086 and object087 in spare037 both follow ke036 with the common pattern.
            if (saveData.gameBoolDatas.TryGetValueEx("ke036"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object087") && roomId.Equals("spare037"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke036"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object064") && roomId.Equals("bg_game09_03"))
        {
            // Keyed on a gimmick flag rather than a ke flag, unlike object063 in the same room.
            if (saveData.gameBoolDatas.TryGetValueEx("gimmick013"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        else if (keyName.Equals("object089") && roomId.Equals("bg_game12_02"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke037"))
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
        }
        
        return false;
    }

    /// <summary>
    /// Needs baseParent to have a child named EventArea; each of its children is an event area,
    /// scanned one level deep. baseParent.name is used as the room id for the exception checks and
    /// as the first part of every save key.
    /// </summary>
    private void RefreshItemAndObjectInRoom(Transform baseParent)
    {
        // Children whose names are neither "Item" nor "Object" are skipped.
        foreach (Transform eventArea in baseParent.Find("EventArea"))
        {
            foreach (Transform child in eventArea)
            {
                if (child.name.Equals("Item"))
                {
                    var itemObject = child;
                    if (itemObject)
                    {
                        var spriteId = string.Empty;
                        // When both components are present the SpriteRenderer's sprite is used;
                        // with neither, the id stays empty and the child is left alone.
                        if (itemObject.gameObject.GetComponent<SpriteRenderer>() != null)
                        {
                            spriteId = itemObject.gameObject.GetComponent<SpriteRenderer>().sprite.name;
                        }
                        else if (itemObject.gameObject.GetComponent<Image>() != null)
                        {
                            spriteId = itemObject.gameObject.GetComponent<Image>().sprite.name;
                        }
                        
                        if (!spriteId.Equals(string.Empty))
                        {
                            // The pattern matches a non-letter, so the negated test is true only
                            // when the last character is a letter, and that letter is dropped. For
                            // example, "object004a" becomes "object004", while "object004" ends in
                            // a digit and is kept. At most one letter is removed.
                            if(!Regex.IsMatch(spriteId.Substring(spriteId.Length - 1), "[^a-zA-Z]"))
                            {
                                spriteId = spriteId.Substring(0, spriteId.Length - 1);
                            }
                            
                            // CheckAndSetupExceptedItem is checked first; visibility comes from
                            // the save flag only when it returns false.
                            if (!CheckAndSetupExceptedItem(spriteId, baseParent.name, itemObject.gameObject))
                            {   
                                // The key joins room, event area, child name and sprite id with
                                // single spaces. For example, room "bg_game02_01", area "A", child
                                // "Item" and id "item005" give "bg_game02_01 A Item item005". A
                                // set flag hides the item; otherwise it is activated again.
                                if (saveData.gameBoolDatas.TryGetValueEx(baseParent.name + " " + eventArea.name + " " + itemObject.name + " " + spriteId))
                                {
                                    itemObject.gameObject.SetActive(false);
                                }
                                else
                                {
                                    itemObject.gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }
                else if (child.name.Equals("Object"))
                {
                    var interactObject = child;
                    if (interactObject)
                    {
                        var spriteId = string.Empty;
                        if (interactObject.gameObject.GetComponent<SpriteRenderer>() != null)
                        {
                            spriteId = interactObject.gameObject.GetComponent<SpriteRenderer>().sprite.name;
                        }
                        else if (interactObject.gameObject.GetComponent<Image>() != null)
                        {
                            spriteId = interactObject.gameObject.GetComponent<Image>().sprite.name;
                        }
                        
                        if (!spriteId.Equals(string.Empty))
                        {
                            // Records the dropped letter so a swapped sprite can be given the same
                            // suffix.
                            var hadSuffixLetter = false;
                            if(!Regex.IsMatch(spriteId.Substring(spriteId.Length - 1), "[^a-zA-Z]"))
                            {
                                spriteId = spriteId.Substring(0, spriteId.Length - 1);
                                hadSuffixLetter = true;
                            }
                            
                            // A non-empty objectRelationalId makes a flagged object change sprite
                            // instead of being hidden. A null lookup result or an empty id takes
                            // the else branch.
                            var objectItemFromId = ObjectItems.GetObjectItemFromId(spriteId);
                            if (objectItemFromId?.objectRelationalId != null && !objectItemFromId.objectRelationalId.Equals(string.Empty))
                            {
                                // This call always returns false, so the flag check below always
                                // follows the tint.
                                if (!CheckAndSetupExceptedObject(spriteId, baseParent.name, interactObject.gameObject))
                                {
                                    // The key uses the stripped id from before the swap, so the
                                    // swap is triggered by the flag saved for the original sprite.
                                    if (saveData.gameBoolDatas.TryGetValueEx(baseParent.name + " " + eventArea.name + " " + interactObject.name + " " + spriteId))
                                    {
                                        if (interactObject.GetComponent<SpriteRenderer>() != null)
                                        {
                                            if (hadSuffixLetter)
                                            {
                                                // The suffix is restored: with a relational id of
                                                // "object012" and a dropped "a", the atlas is asked
                                                // for "object012a".
                                                var spriteFromAtlas = spriteAtlasObject.GetSprite(objectItemFromId.objectRelationalId + "a");
                                                interactObject.GetComponent<SpriteRenderer>().sprite = spriteFromAtlas;
                                                // Setting the name to the requested id means a later
                                                // refresh derives its id from the relational id, not
                                                // from the name the atlas gave the returned sprite.
                                                interactObject.GetComponent<SpriteRenderer>().sprite.name = objectItemFromId.objectRelationalId + "a";
                                            }
                                            else
                                            {
                                                var spriteFromAtlas = spriteAtlasObject.GetSprite(objectItemFromId.objectRelationalId);
                                                interactObject.GetComponent<SpriteRenderer>().sprite = spriteFromAtlas;
                                                interactObject.GetComponent<SpriteRenderer>().sprite.name = objectItemFromId.objectRelationalId;
                                            }
                                        }
                                        else if (interactObject.GetComponent<Image>() != null)
                                        {
                                            // Same swap for UI Image objects, with the same suffix
                                            // handling.
                                            if (hadSuffixLetter)
                                            {   
                                                interactObject.GetComponent<Image>().sprite =
                                                    spriteAtlasObject.GetSprite(objectItemFromId.objectRelationalId + "a");
                                                interactObject.GetComponent<Image>().sprite.name = objectItemFromId.objectRelationalId + "a";
                                            }
                                            else
                                            {
                                                interactObject.GetComponent<Image>().sprite =
                                                    spriteAtlasObject.GetSprite(objectItemFromId.objectRelationalId);
                                                interactObject.GetComponent<Image>().sprite.name = objectItemFromId.objectRelationalId;
                                            }
                                        }

                                        // The exception check runs again under the relational id,
                                        // so a per-room case keyed on the new id can set its
                                        // colour right after the swap. The earlier call used the
                                        // old id.
                                        spriteId = objectItemFromId.objectRelationalId;
                                        CheckAndSetupExceptedObject(spriteId, baseParent.name, interactObject.gameObject);
                                    }
                                }
                            }
                            else
                            {

                                // Objects with no relational id are hidden when their flag is set.
                                // The event area's child named TouchPoint is hidden with them, if
                                // it exists.
                                if (!CheckAndSetupExceptedObject(spriteId, baseParent.name, interactObject.gameObject))
                                {
                                    if (saveData.gameBoolDatas.TryGetValueEx(baseParent.name + " " + eventArea.name + " " + interactObject.name + " " + spriteId))
                                    {
                                        interactObject.gameObject.SetActive(false);
                                        // TouchPoint is looked up on the object's parent, which is
                                        // the event area being scanned.
                                        if (interactObject.transform.parent.Find("TouchPoint"))
                                        {
                                            var touchPointObject = interactObject.transform.parent.Find("TouchPoint");
                                            touchPointObject.gameObject.SetActive(false);
                                        }
                                    }
                                    else
                                    {
                                        // Only the object itself is shown again here; a TouchPoint
                                        // hidden on an earlier pass keeps its state.
                                        interactObject.gameObject.SetActive(true);
                                    }
                                }

                                // The same child is then run through the item exceptions as well.
                                // A true return there skips the second flag check; otherwise the
                                // same key is applied again, with the same visibility as the block
                                // above.
                                if (!CheckAndSetupExceptedItem(spriteId, baseParent.name, interactObject.gameObject))
                                {
                                    if (saveData.gameBoolDatas.TryGetValueEx(baseParent.name + " " + eventArea.name + " " + interactObject.name + " " + spriteId))
                                    {
                                        interactObject.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        interactObject.gameObject.SetActive(true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
