using System.Collections.Generic;
using UnityEngine;
using LitJson;

#if UNITY_IPHONE
using UnityEngine.iOS;
#else
#endif

#if UNITY_EDITOR||UNITY_WEBGL
using ICSharpCode.SharpZipLib.Zip;
#else
    using System;
    using System.Security.Cryptography;
#endif

#if UNITY_EDITOR||UNITY_WEBGL
#else
    using System.Xml.Serialization;
#endif

#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.Windows;
#endif

using UnityEngine.UI;


#if UNITY_IPHONE
using UnityEngine.SocialPlatforms;
#endif

using SaveGameFree;
using zTap;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    //指定した画像名を、フォアグラウンドのアイテム#3のポップアップメッセージの画像に置き換える
    private void ChangeItemInPopupDialog3(string imageName)
    {
        if (popupDialog3 != null)
        {
            RectTransform parentWK = popupDialog3.transform.Find("Container/Gimmicks") as RectTransform;
            //子（Objectのモデル）を遍く破棄
            foreach (Transform child in parentWK)
            {
                Destroy(child.gameObject);
            }

            GameObject prefab = (GameObject)Resources.Load("Prefabs/" + imageName);
            GameObject instance = Instantiate(prefab);
            instance.name = prefab.name;
            instance.transform.SetParent(parentWK, false);
        }
    }

    //指定した画像名を、フォアグラウンドのアイテム#2のポップアップメッセージの画像に置き換える
    private void ChangeItemInPopupDialog2(string imageName)
    {
        if (popupDialog2 != null)
        {
            RectTransform parentWK = popupDialog2.transform.Find("Container/Spares") as RectTransform;
            //子（Objectのモデル）を遍く破棄
            foreach (Transform child in parentWK)
            {
                Destroy(child.gameObject);
            }

            GameObject prefab = (GameObject)Resources.Load("Prefabs/" + imageName);
            GameObject instance = Instantiate(prefab);
            instance.name = prefab.name;
            instance.transform.SetParent(parentWK, false);
            RefreshItemAndObjectInRoom(instance.transform);
        }
    }

    //アイテムイメージのエフェクト
    private void AnimationForGetNewItemInItemList(int index)
    {
        //対象となるImage
        Image wkImage = headerScrollContent.GetChild(index).Find("Image").GetComponent<Image>();
        //エフェクトを表示する土台
        GridLayoutGroup grid = headerScrollContent.transform.GetComponent<GridLayoutGroup>();
        float cellSize = grid.cellSize.x;
        float space = grid.spacing.x;

        //ビューポートの枠内に表示されている最初のアイテムのindex
        int viewPos = (int)(Mathf.Abs(headerScrollContent.anchoredPosition.x) / (cellSize + space));
        if (viewPos < 0)
        {
            viewPos = 0;
        }

        if ((viewPos + 5) <= index)
        {
            viewPos = index - 5 + 1;
            Canvas.ForceUpdateCanvases();
            headerScrollContent.anchoredPosition = new Vector2(-(viewPos * (cellSize + space)), headerScrollContent.anchoredPosition.y);
            OnChangedScrollByGetItem(viewPos);
        }
        else if (viewPos <= index && (viewPos + 5) > index)
        {
            OnChangedScrollByGetItem(viewPos);
        }
        else
        {
            Canvas.ForceUpdateCanvases();
            headerScrollContent.anchoredPosition = new Vector2(-(index * (cellSize + space)), headerScrollContent.anchoredPosition.y);
            OnChangedScrollByGetItem(index);
        }


        Vector3 effectPos = new Vector3(wkImage.transform.position.x, wkImage.transform.position.y, wkImage.transform.position.z);
        effectPos.z = 10f;
        newItemEffect.transform.position = effectPos;
        newItemEffect.Emit(1);
    }

    //アイテムの消失
    private bool RemoveKeyItem(string keyId)
    {
        bool removedFlag = false;
        if (keyId != null)
        {
            KeyItem itemWK = saveData.itemDatas.Find((KeyItem x) => { return x.keyId.Equals(keyId); });
            if (itemWK != null)
            {
                if (itemWK.keyCount > 0)
                {
                    if (itemWK.keyCount >= 2)
                    {
                        itemWK.keyCount--;
                    }
                    else
                    {
                        itemWK.keyCount = 0;
                        saveData.itemDatas.Remove(itemWK);                    
                    }
                    RefreshItemListDisplay(true, false, null);
                    CancelSelectedItemInList(lastSelectedItemIndex);
                    removedFlag = true;
                }
            }
        }
        return removedFlag;
    }

    //指定した画像名を、ポップアップメッセージの画像#1，#2，#3に置き換える
    private bool CheckAndChangeItemInPopupDialog1(string receivedRequiredItemId, string receivedItemId)
    {
        bool itemGet = false;
        if (popupDialog1 != null && popupDialog1.activeInHierarchy)
        {
            if (currentItemInPopup != null && currentItemInPopup.keyId != null && !currentItemInPopup.keyId.Equals(string.Empty))
            { 
                bool changeItemFlag = false;
                if (receivedRequiredItemId != null && !receivedRequiredItemId.Equals(string.Empty))
                {
                    changeItemFlag = true;
                }
                
                if (changeItemFlag)
                {
                    KeyItem currentItemWK = saveData.itemDatas[selectedItemIndex];
                    if (currentItemWK.keyId.Equals(receivedRequiredItemId))
                    {
                        string message = string.Empty;
                        if (Application.systemLanguage.ToString() == "Japanese")
                        {
                            message = currentItemInPopup.keyNameJP + "からアイテムを取り出した";
                        }
                        else
                        {
                            message = "You disassembled " + currentItemInPopup.keyNameEN + ".";
                        }

                        if (RemoveKeyItem(currentItemInPopup.keyId))
                        {
                            RefreshForPopupContents(true);

                            if (AddKeyItem(receivedItemId, false, false))
                            {
                                CreatePopupItem(false, (int)PopupType.Message, message, false, false, null, null, null, null);
                                OpenPopupArea();

                                itemGet = true;
                            }
                        }                        
                    }
                }
                else
                {
                    string message = string.Empty;
                    if (Application.systemLanguage.ToString() == "Japanese")
                    {
                        message = currentItemInPopup.keyNameJP + "からアイテムを取り出した";
                    }
                    else
                    {
                        message = "You disassembled " + currentItemInPopup.keyNameEN + ".";
                    }

                    if (RemoveKeyItem(currentItemInPopup.keyId))
                    {
                        RefreshForPopupContents(true);

                        if (AddKeyItem(receivedItemId, false, false))
                        {
                            CreatePopupItem(false, (int)PopupType.Message, message, false, false, null, null, null, null);
                            OpenPopupArea();

                            itemGet = true;
                        }
                    }
                }
            }            
        }

        if (itemGet)
        {
            if (receivedItemId.Equals("item023"))
            {
                saveData.gameBoolDatas.AddOrReplace("ke039",true);
                if(saveData.gameBoolDatas.TryGetValueEx("ke023",false) && saveData.gameBoolDatas.TryGetValueEx("ke029", false) && saveData.gameBoolDatas.TryGetValueEx("ke039",false))
                {
                    RemoveKeyItem("item019");
                }
            }
        }

        return itemGet;
    }

    //アイテムの分解
    private bool CheckAndDisassembleItemInPopupDialog1(string receivedItemId)
    {
        bool itemGet = false;
        if (popupDialog1 != null && popupDialog1.activeInHierarchy)
        {
            if (currentItemInPopup != null && currentItemInPopup.keyMaterialItemIdList!= null && currentItemInPopup.keyMaterialItemIdList.Count > 0)
            {
                KeyItem disassembledItem = currentItemInPopup;

                bool disassembleItemFlag = false;
                KeyItem currentItemWK = saveData.itemDatas[selectedItemIndex];
                if (receivedItemId == null || receivedItemId.Equals(string.Empty))
                {
                    disassembleItemFlag = true;
                }
                else
                {
                    if (selectedItemFlag)
                    {
                        if (receivedItemId.Equals(currentItemWK.keyId))
                        {
                           disassembleItemFlag = true;
                        }
                        
                    }
                }

                if (disassembleItemFlag)
                {
                    KeyItem itemWK = saveData.itemDatas.Find((KeyItem x) => { return x.keyId.Equals(disassembledItem.keyId); });
                    if (itemWK.keyCount > 0)
                    {
                        if (itemWK.keyCount >= 2)
                        {
                            itemWK.keyCount--;
                        }
                        else
                        {
                            itemWK.keyCount = 0;
                            saveData.itemDatas.Remove(itemWK);
                        }
                        RemovePopupItem1InForeground();

                        for (int i = 0; i < disassembledItem.keyMaterialItemIdList.Count; i++)
                        {
                            KeyItem templateItem = KeyItems.keyItems.Find(x => x.keyId.Equals(disassembledItem.keyMaterialItemIdList[i]));
                            AddKeyItem(templateItem.keyId, true, false);
                            itemGet = true;
                        }
                        OpenPopupArea();
                        CancelSelectedItemInList(lastSelectedItemIndex);
                    }
                }
            }
        }
        return itemGet;
    }

    //アイテムの合成
    private bool CheckAndSynthesizeItemInPopupDialog1()
    {
        
        bool itemGet = false;
        if (popupDialog1 != null && popupDialog1.activeInHierarchy)
        {
            if (currentItemInPopup != null)
            {
                if (selectedItemFlag && currentSelectedItem!=null)
                {
                    if (currentSelectedItem.keySynthesisItemIdList != null && currentItemInPopup.keySynthesisItemIdList != null)
                    {
                        if (currentSelectedItem.keySynthesisItemIdList.Count > 0 && currentItemInPopup.keySynthesisItemIdList.Count > 0)
                        {
                            //合成用の素材のアイテムIDリストを作る
                            List<string> candidateResultIds = new List<string>();
                            for (int i=0;i< currentItemInPopup.keySynthesisItemIdList.Count; i++)
                            {
                                candidateResultIds.Add(currentItemInPopup.keySynthesisItemIdList[i]);
                            }

                            for (int i = 0; i < currentSelectedItem.keySynthesisItemIdList.Count; i++)
                            {
                                candidateResultIds.Add(currentSelectedItem.keySynthesisItemIdList[i]);
                            }
                            
                            List<KeyItem> candidateResults = new List<KeyItem>();
                            for (int i = 0; i < candidateResultIds.Count; i++)
                            {
                                string candidateId = candidateResultIds[i];
                                for (int j = 0; j < KeyItems.keyItems.Count; j++)
                                {
                                    KeyItem templateItem = KeyItems.keyItems[j];
                                    if (templateItem.keyId.Equals(candidateId))
                                    {
                                        candidateResults.Add(templateItem);
                                    }
                                }
                            }

                            //同一グループのアイテムから合成用のアイテムIDをチェック
                            KeyItem synthesizedItem = null;
                            for (int i = 0; i < candidateResults.Count; i++)
                            {
                                List<string> remainingMaterialIds = new List<string>();
                                remainingMaterialIds.Add(currentItemInPopup.keyId);
                                remainingMaterialIds.Add(currentSelectedItem.keyId);

                                KeyItem candidate = candidateResults[i];
                                for (int j = 0; j < candidate.keyMaterialItemIdList.Count; j++)
                                {
                                    string itemId = candidate.keyMaterialItemIdList[j];
                                    for (int k = 0; k < remainingMaterialIds.Count; k++)
                                    {
                                        string keyId = remainingMaterialIds[k];
                                        if (keyId.Equals(itemId))
                                        {
                                            remainingMaterialIds.RemoveAt(k);
                                            break;
                                        }
                                    }

                                    if (remainingMaterialIds.Count == 0)
                                    {
                                        synthesizedItem = candidate;
                                        break;
                                    }
                                }
                                remainingMaterialIds.Clear();
                                remainingMaterialIds = null;

                                if (synthesizedItem != null)
                                {
                                    break;
                                }
                            }
                            candidateResults.Clear();
                            candidateResults = null;

                            if (synthesizedItem != null)
                            {
                                KeyItem ownedPopupItem = saveData.itemDatas.Find((KeyItem x) => { return x.keyId.Equals(currentItemInPopup.keyId); });
                                KeyItem ownedSelectedItem = saveData.itemDatas.Find((KeyItem x) => { return x.keyId.Equals(currentSelectedItem.keyId); });

                                if (ownedPopupItem.keyCount > 0 && ownedSelectedItem.keyCount > 0)
                                {
                                    if (ownedPopupItem.keyCount >= 2)
                                    {
                                        ownedPopupItem.keyCount--;
                                    }
                                    else
                                    {
                                        ownedPopupItem.keyCount = 0;
                                        saveData.itemDatas.Remove(ownedPopupItem);
                                    }
                                    if (ownedSelectedItem.keyCount >= 2)
                                    {
                                        ownedSelectedItem.keyCount--;
                                    }
                                    else
                                    {
                                        ownedSelectedItem.keyCount = 0;
                                        saveData.itemDatas.Remove(ownedSelectedItem);
                                    }
                                    RemovePopupItem1InForeground();

                                    AddKeyItem(synthesizedItem.keyId, true, true);
                                    OpenPopupArea();

                                    itemGet = true;

                                    CancelSelectedItemInList(lastSelectedItemIndex);
                                }
                            }
                        }
                    }
                }
            }                             
        }
        return itemGet;
    }

    //[X]ボタン押下時の処理
    public void ButtonClickForClose()
    {
        if (chainSelectedItemFlag)
        {
            chainSelectedItemFlag = false;
        }
        if (gettingItemFlag)
        {
            gettingItemFlag = false;
        }

        if (!gestureDownAndRemoveMessagePopupFlag)
        {
            PlaySoundEffect("se_button1");
            RefreshForPopupContents(true);
        }
    }

    //ボタン押下時の処理HintClose
    public void ButtonClickForHintClose()
    {
        if (HintDialog != null && HintDialog.activeInHierarchy)
        {
            PlaySoundEffect("se_button1");
            HintDialog.SetActive(false);

            RefreshAdView();
        }

        if (AutoSave)
        {
            SaveProcess(false);
        }
    }

    //ボタン押下時の処理MenuClose
    public void ButtonClickForMenuClose()
    {
        if (MenuDialog != null && MenuDialog.activeInHierarchy)
        {
            PlaySoundEffect("se_button1");
            MenuDialog.SetActive(false);

            RefreshAdView();
        }

        if (AutoSave)
        {
            SaveProcess(false);
        }
    }

    //ボタン押下時の処理home(タイトルへ)
    public void ButtonClickForHome()
    {
        PlaySoundEffect("se_button1");
        if (selectButtonIndexForPopup == 0)
        {
            readyCurtainFlag = false;
            pushForButtonAction = false;
            selectButtonIndexForPopup = 2;
            Time.timeScale = 1;
            CloseAllAdView();
        }
    }

    //全ての広告を非表示とするメソッド
    private void CloseAllAdView()
    {
        if (DebugMode)
        {
            HeaderAdArea.SetActive(false);
            FooterAdArea.SetActive(false);
            MenuAdArea.SetActive(false);

        }
        else
        {
            ZucksBanner menuBanner;
            
            menuBanner = MenuAdArea.GetComponent<ZucksBanner>();

            if (bannerView1 != null && HeaderAdBootFlag)
            {
                bannerView1.Hide();
            }
            if (bannerView2 != null && FooterAdAreaBootFlag)
            {
                bannerView2.Hide();
            }
            if (menuBanner != null && MenuAdAreaBootFlag)
            {
                menuBanner.Hide();
            }
        }
        
    }

    //キーアイテムの情報をポップアップメッセージにセットする
    private void PrepareOpenItemInPopupDialog1(KeyItem item, bool getEvent, bool synthFlag)
    {
        if (item != null && popupDialog1 != null && MessageArea != null && CloseButton != null)
        {
            string msg = string.Empty;
            if (getEvent)
            {
                if (Application.systemLanguage.ToString() == "Japanese")
                {
                    msg = "『" + item.keyNameJP + "』を手に入れた";
                }
                else
                {
                    msg = "You got the " + item.keyNameEN + "!";
                }

                for (int i = 0; i < saveData.itemDatas.Count; i++)
                {
                    KeyItem itemWK = saveData.itemDatas[i];
                    if (item.keyId.Equals(itemWK.keyId))
                    {
                        AnimationForGetNewItemInItemList(i);
                        break;
                    }
                }
            }

            CreatePopupItem(true, (int)PopupType.KeyItem, msg, getEvent, synthFlag, item, null, null, null);
        }
    }

    //スペアアイテムの情報をポップアップメッセージにセットする
    private void PrepareOpenItemInPopupDialog2(string spareId)
    {
        SpareItem targetSpareItem = SpareItems.GetSpareItemFromId(spareId);

        if (popupDialog2 != null && MessageArea != null && CloseButton != null)
        {
            if (targetSpareItem != null)
            {
                CreatePopupItem(true, (int)PopupType.SpareItem, null, false, false, null, targetSpareItem, null, null);
                OpenPopupArea();
            }
        }                           
    }

    //ギミックアイテムの情報をポップアップメッセージにセットする
    private void PrepareOpenItemInPopupDialog3(string gimmickId)
    {
        GimmickItem targetGimmickItem = GimmickItems.GetGimmickItemFromId(gimmickId);

        if (popupDialog3 != null && MessageArea != null && CloseButton != null)
        {
            if (targetGimmickItem != null)
            {
                CreatePopupItem(true, (int)PopupType.GimmickItem, null, false, false, null, null, targetGimmickItem, null);
                OpenPopupArea();
            }
        }
    }

    //ポップアップデータを作る
    private void CreatePopupItem(bool createNew, int type, string message, bool getNewItem = false, bool synthFlag = false, KeyItem keyItem = null, SpareItem spareItem = null, GimmickItem gimmickItem = null, string stateCode = null)
    {
        if (MessageArea != null)
        {
            PopupItem popupItem = null;
            if (createNew)
            {
                popupItem = new PopupItem();
                popupItem.popupNumber = popupItems.Count + 1;
                popupItem.popupType = type;
                popupItem.getNewItemFlag = getNewItem;
                popupItem.synthItemFlag = synthFlag;
                popupItem.soundFlag = true;
                popupItem.popupCustomTextList = new List<string>();
                popupItem.popupImageStateCode = stateCode;
                popupItems.Add(popupItem);
            }
            else
            {
                popupItem = popupItems[popupItems.Count - 1];
            }
            
            switch (type)
            {
                case (int)PopupType.Message:
                    if (message != null && !message.Equals(string.Empty))
                    {
                        popupItem.popupCustomTextList.Add(message);
                    }
                    else
                    {
                        popupItem.popupCustomTextList.Add("……。");
                    }
                    break;
                case (int)PopupType.KeyItem:
                    if (keyItem != null)
                    {
                        if (popupItem.popupKeyItem == null)
                        {
                            popupItem.popupKeyItem = new KeyItem();
                        }

                        if (message != null && !message.Equals(string.Empty))
                        {
                            popupItem.popupCustomTextList.Add(message);
                        }
                        else
                        {
                            if (Application.systemLanguage.ToString() == "Japanese")
                            {
                                if(keyItem.keyDescriptionJP != null && !keyItem.keyDescriptionJP.Equals(string.Empty))
                                {
                                    popupItem.popupCustomTextList.Add(keyItem.keyDescriptionJP);
                                }
                                else
                                {
                                    popupItem.popupCustomTextList.Add("……。");
                                }
                            }
                            else
                            {
                                if(keyItem.keyDescriptionEN != null && !keyItem.keyDescriptionEN.Equals(string.Empty))
                                {
                                    popupItem.popupCustomTextList.Add(keyItem.keyDescriptionEN);
                                }
                                else
                                {
                                    popupItem.popupCustomTextList.Add("……。");
                                }                                
                            }
                        }
                    }
                    popupItem.popupKeyItem = keyItem;
                    break;
                case (int)PopupType.SpareItem:
                    if (spareItem != null)
                    {
                        if (popupItem.popupSpareItem == null)
                        {
                            popupItem.popupSpareItem = new SpareItem();
                        }

                        if (Application.systemLanguage.ToString() == "Japanese")
                        {
                            if (spareItem.spareDescriptionJP != null && !spareItem.spareDescriptionJP.Equals(string.Empty))
                            {
                                popupItem.popupCustomTextList.Add(spareItem.spareDescriptionJP);
                            }
                            else
                            {
                                popupItem.popupCustomTextList.Add("……。");
                            }
                        }
                        else
                        {
                            if(spareItem.spareDescriptionEN != null && !spareItem.spareDescriptionEN.Equals(string.Empty))
                            {
                                popupItem.popupCustomTextList.Add(spareItem.spareDescriptionEN);
                            }
                            else
                            {
                                popupItem.popupCustomTextList.Add("……。");
                            }                        
                        }
                    }
                    popupItem.popupSpareItem = spareItem;
                    break;
                case (int)PopupType.GimmickItem:
                    if (gimmickItem != null)
                    {
                        if (popupItem.popupGimmickItem == null)
                        {
                            popupItem.popupGimmickItem = new GimmickItem();
                        }

                        if (Application.systemLanguage.ToString() == "Japanese")
                        {
                            if (gimmickItem.gimmickDescriptionJP != null && !gimmickItem.gimmickDescriptionJP.Equals(string.Empty))
                            {
                                popupItem.popupCustomTextList.Add(gimmickItem.gimmickDescriptionJP);
                            }
                            else
                            {
                                popupItem.popupCustomTextList.Add("……。");
                            }
                        }
                        else
                        {
                            if(gimmickItem.gimmickDescriptionEN != null && !gimmickItem.gimmickDescriptionEN.Equals(string.Empty))
                            {
                                popupItem.popupCustomTextList.Add(gimmickItem.gimmickDescriptionEN);
                            }
                            else
                            {
                                popupItem.popupCustomTextList.Add("……。");
                            }           
                        }
                    }
                    popupItem.popupGimmickItem = gimmickItem;
                    break;
                case (int)PopupType.PrologueMessage:
                    if (message != null && !message.Equals(string.Empty))
                    {
                        popupItem.popupCustomTextList.Add(message);
                    }
                    else
                    {
                        popupItem.popupCustomTextList.Add("……。");
                    }
                    break;

                default:
                    popupItem.popupCustomTextList.Add("……。");
                    break;
            }

            Text textWK = MessageArea.transform.Find("Text").GetComponent<Text>();
            textWK.text = string.Empty;
            return;
        }
    }

    //ポップアップエリアを表示させる
    private void OpenPopupArea()
    {
        if (MessageArea != null)
        {
            CloseAllMoveButtons();
            MessageArea.SetActive(true);
            CloseButton.SetActive(true);
            RefreshForPopupContents(false);
        }
    }

    //現時点でポップアップ対象になっているポップアップアイテムの情報を取得する
    private int GetItemTypeInForegroundPopup()
    {
        if (popupItems.Count > 0)
        {
            //アイテム、スペア、ギミックか？
            return  popupItems[popupItems.Count - 1].popupType;      
        }
        return 0;
    }

    //現時点でポップアップ対象になっているポップアップアイテムのテキスト背景を入れ替える
    private void ChangeMessageBackgroundImage(int type)
    {
        RectTransform prologueBackground = MessageArea.transform.Find("Image1") as RectTransform;
        RectTransform messageBackground = MessageArea.transform.Find("Image2") as RectTransform;

        if(type == (int)PopupType.PrologueMessage)
        {
            prologueBackground.gameObject.SetActive(true);
            messageBackground.gameObject.SetActive(false);
        }
        else
        {
            prologueBackground.gameObject.SetActive(false);
            messageBackground.gameObject.SetActive(true);
        }
    }

    //ポップアップアイテムの情報を更新する
    private void RefreshForPopupContents(bool removeFlag)
    {
        if (popupItems.Count > 0)
        {
            CloseAllMoveButtons();
            popupBackground.SetActive(true);

            Text textWK = MessageArea.transform.Find("Text").GetComponent<Text>();

            PopupItem popupItemWK = null;

            if (removeFlag)
            {
                popupItemWK = popupItems[popupItems.Count - 1];
                popupItemWK.popupCustomTextList.RemoveAt(popupItemWK.popupCustomTextList.Count - 1);

                if (popupItemWK.popupCustomTextList.Count > 0)
                {
                    textWK.text = popupItemWK.popupCustomTextList[popupItemWK.popupCustomTextList.Count - 1];
                }
                else
                {
                    popupItems.RemoveAt(popupItems.Count - 1);
                    if(popupItems.Count > 0)
                    {
                        popupItemWK = popupItems[popupItems.Count - 1];
                        textWK.text = popupItemWK.popupCustomTextList[popupItemWK.popupCustomTextList.Count - 1];
                    }
                    else
                    {
                        popupItemWK = null;
                    }
                }
            }
            else
            {
                popupItemWK = popupItems[popupItems.Count - 1];
                textWK.text = popupItemWK.popupCustomTextList[popupItemWK.popupCustomTextList.Count - 1];
            }
            if(popupItemWK != null)
            {
                ChangeMessageBackgroundImage(popupItemWK.popupType);                

                switch (popupItemWK.popupType)
                {
                    case (int)PopupType.Message:
                        break;
                    case (int)PopupType.KeyItem:
                        RectTransform image1 = popupDialog1.transform.Find("Container/Background/Frame01") as RectTransform;
                        RectTransform image2 = popupDialog1.transform.Find("Container/Background/Frame02") as RectTransform;
                        if (popupItemWK.getNewItemFlag)
                        {
                            gettingItemFlag = true;
                            image1.gameObject.SetActive(false);
                            image2.gameObject.SetActive(true);

                            if (popupItemWK.soundFlag)
                            {
                                if (popupItemWK.synthItemFlag)
                                {
                                    PlaySoundEffect("se_synthitem");
                                }
                                else
                                {
                                    PlaySoundEffect("se_getitem");
                                }
                                popupItemWK.soundFlag = false;
                                ChangeItemInPopupDialog1(popupItemWK.popupKeyItem.keyId);
                            }

                        }
                        else
                        {
                            image1.gameObject.SetActive(true);
                            image2.gameObject.SetActive(false);
                        }
                        popupDialog1.SetActive(true);
                        popupDialog2.SetActive(false);
                        popupDialog3.SetActive(false);
                        break;
                    case (int)PopupType.SpareItem:
                        popupDialog1.SetActive(false);
                        popupDialog2.SetActive(true);
                        popupDialog3.SetActive(false);
                        break;
                    case (int)PopupType.GimmickItem:
                        popupDialog1.SetActive(false);
                        popupDialog2.SetActive(false);
                        popupDialog3.SetActive(true);
                        break;
                    default:
                        break;
                }
            }
            if (popupItems.Count == 0)
            {
                RestrictTouch();
                spaceTime = 0f;
                spaceFlag = true;
                popupBackground.SetActive(false);
                popupDialog1.SetActive(false);
                popupDialog2.SetActive(false);
                popupDialog3.SetActive(false);
                MessageArea.SetActive(false);
                CloseButton.SetActive(false);
                RefreshMoveButtons();
                removeActionFromRefreshPopup = true;

                RemoveAllActionItems();
            }
        }

    }

    //ゲームマネージャ内のフレーム処理
    private void Update()
    {
        if (readyCurtainFlag)
        {
            if(timeForStart <= 0.1f)
            {
                timeForStart -= (0.1f * Time.deltaTime);
            }
            if(timeForStart <= 0f)
            {
                PlaySoundEffect("se_curtain");
                curtain.Play("CurtainOpen");
                readyCurtainFlag = false;
            }
        }

        if (spaceFlag && restrictTouchFlag)
        {
            spaceTime += Time.deltaTime;
            if (spaceTime >= spaceLimitTime)
            {
                spaceFlag = false;
                spaceTime = 0f;
                //◆　ポップアップ表示後一定の時間内はタッチを制限
                ReleaseTouch();
            }
        }

        switch (selectButtonIndexForPopup)
        {
           
            case 1:
                if (!pushForButtonAction)
                {
                    PlaySoundEffect("se_curtain");
                    curtain.Play("CurtainClosure");
                    timeForButtonAction = 0.1f;
                    pushForButtonAction = true;
                }
                if (timeForButtonAction <= 0.1f)
                {
                    timeForButtonAction -= (0.1f * Time.deltaTime);
                }
                if (timeForButtonAction <= 0f)
                {
                    pushForButtonAction = false;
                    selectButtonIndexForPopup = 0;

                    if (topView != null)
                    {
                        if (topView.activeInHierarchy)
                        {
                            topView.SetActive(false);
                        }
                    }
                    if (MenuDialog != null)
                    {
                        if (MenuDialog.activeInHierarchy)
                        {
                            MenuDialog.SetActive(false);
                        }
                    }
                    if (HintDialog != null)
                    {
                        if (HintDialog.activeInHierarchy)
                        {
                            HintDialog.SetActive(false);
                        }
                    }
                    if (EndingDialog != null)
                    {
                        if (EndingDialog.activeInHierarchy)
                        {
                            EndingDialog.SetActive(false);
                        }
                    }

                    ReleaseTouch();
                    HeaderArea.SetActive(true);
                    FooterArea.SetActive(true);
                    HeaderAdArea.SetActive(true);
                    FooterAdArea.SetActive(true);
                    RefreshMoveButtons();
                    RefreshAdView();
                    BgmManager.Instance.PlayImmediately("bgm_game01");

                    curtain.Play("CurtainOpen");
                    selectButtonIndexForPopup = 0;
                    timeForButtonAction = 1f;

                    //表示されているカーソル所持アイテムリストを新ルーム仕様に置き換える
                    Image imageWK = headerScrollContent.GetChild(0).Find("Image").GetComponent<Image>();

                    Canvas.ForceUpdateCanvases();
                    headerScrollContent.anchoredPosition = new Vector2(0, headerScrollContent.anchoredPosition.y);
                    OnChangedScrollByScroll(0);
                    arrowLeft.transform.GetComponent<ArrowBlinker>().stopBlick();
                    arrowRight.transform.GetComponent<ArrowBlinker>().stopBlick();
                    arrowLeft.transform.GetComponent<ArrowBlinker>().startBlick();
                    arrowRight.transform.GetComponent<ArrowBlinker>().startBlick();
                }
                break;
            case 2:
                if (!pushForButtonAction)
                {
                    PlaySoundEffect("se_curtain");
                    curtain.Play("CurtainClosure");
                    timeForButtonAction = 0.1f;
                    pushForButtonAction = true;
                }
                if (timeForButtonAction <= 0.1f)
                {
                    timeForButtonAction -= (0.1f * Time.deltaTime);
                }
                if (timeForButtonAction <= 0f)
                {
                    pushForButtonAction = false;
                    selectButtonIndexForPopup = 0;

                    if (topView != null)
                    {
                        topView.SetActive(true);
                    }
                    if (MenuDialog != null)
                    {
                        if (MenuDialog.activeInHierarchy)
                        {
                            MenuDialog.SetActive(false);
                        }
                    }
                    if (HintDialog != null)
                    {
                        if (HintDialog.activeInHierarchy)
                        {
                            HintDialog.SetActive(false);
                        }
                    }
                    if (EndingDialog != null)
                    {
                        if (EndingDialog.activeInHierarchy)
                        {
                            EndingDialog.SetActive(false);
                        }
                    }

                    RefreshAdView();
                    BgmManager.Instance.PlayImmediately("bgm_main");

                    curtain.Play("CurtainOpen");
                    selectButtonIndexForPopup = 0;
                    timeForButtonAction = 1f;
                }
                break;
            default:
                break;
        }

        //広告再表示ロジック
        if (timeForDisplayInterAd <= 0.3f)
        {
            timeForDisplayInterAd -= (0.3f * Time.deltaTime);
        }
        if (timeForDisplayInterAd <= 0f)
        {
            InterstitialAdZucks interstitialAd =  InterAdArea.GetComponent<InterstitialAdZucks>();
            if (interstitialAd != null)
            {
                interstitialAd.Show();
            }

            timeForDisplayInterAd = 1f;
        }

        #if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
         {
             if (Input.GetKeyDown(KeyCode.Escape) )
             {
                if (topView != null)
                {
                    if (topView.activeInHierarchy)
                    {
                        ButtonClickForFinish();
                        return;
                    }
                }
              }
         }
        #endif
    }

    //ゲームマネージャ内のタッチ制限
    public void RestrictTouch()
    {
        restrictTouchFlag = true;
    }

    //ゲームマネージャ内のタッチ制限の解除
    public void ReleaseTouch()
    {
        restrictTouchFlag = false;
    }

    //ボタン押下時の処理
    public void ButtonClickForHint()
    {
        PlaySoundEffect("se_bt_menu");

        if (AutoSave)
        {
            SaveProcess(false);
        }

        if (HintDialog != null)
        {
            if (!HintDialog.activeInHierarchy)
            {
                HintDialog.SetActive(true);

                RefreshAdView();
            }
        }
    }

    //ボタン押下時の処理
    public void ButtonClickForMenu()
    {
        PlaySoundEffect("se_bt_menu");

        if (AutoSave)
        {
            SaveProcess(false);
        }

        if (MenuDialog != null)
        {
            if (!MenuDialog.activeInHierarchy)
            {
                MenuDialog.SetActive(true);
                RefreshAdView();
            }
        }
    }

    //ボタン押下時の処理（左矢印）
    public void ButtonClickForLeft()
    {
        if (restrictTouchFlag)
        {
            return;
        }

        RoomItem roomWK = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem;

        if (!fadeAnimation)
        {
            if (roomWK.leftRoomId != null && !roomWK.leftRoomId.Equals(string.Empty))
            {
                MoveMainRoom(roomWK.leftRoomId);
            }
        }        
    }

    //ボタン押下時の処理（奥矢印）
    public void ButtonClickForBack()
    {
        if (restrictTouchFlag)
        {
            return;
        }

        RoomItem roomWK = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem;

        if (!fadeAnimation)
        {
            if (roomWK.backRoomId != null && !roomWK.backRoomId.Equals(string.Empty))
            {
                MoveMainRoom(roomWK.backRoomId);
            }
        }
    }
}
