/*
 * Runs the hint list screen: Awake builds one button per saved hint item and shows the list, and a
 * button click either opens the detail pane or, for a locked entry, records the item and asks
 * whether to watch a video. Confirming tries a Maio ad first and then an AdMob rewarded video. A
 * finished, unskipped Maio ad or an AdMob reward calls UnlockHint, which sets the hint or answer
 * flag on the shared save data, saves it and hides the lock icon. selectedHintItem, selectedIndex
 * and answerFlag carry the choice from the dialog to that reward callback, so they must be set
 * before OnShowAd, and opening and closing the detail pane slide parentView by 750 units in
 * matching steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SaveGameFree;
using System.Runtime.InteropServices;
using GoogleMobileAds.Api;
using System;

public class SelectHintController : MonoBehaviour
{
	/// <summary>
	/// These bind to native functions linked into the app itself, named by "__Internal", rather
	/// than to a separate library.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void adjustToOpenAdView ();
	[DllImport("__Internal")]
	private static extern void adjustToCloseAdView ();

	// Parent view (Child ScrollView).
	public GameObject parentView;
	/// <summary>
	/// Two panes inside parentView; OpenListParentView and OpenDetailParentView keep exactly one of
	/// them active.
	/// </summary>
	public GameObject listParentView;
	public GameObject detailParentView;
	// Button prefab
	public GameObject buttonPrefab;
	// Message dialog for error and congraturation
	public GameObject messageDialog1;
	// Message dialog for video ads questioning.
	public GameObject messageDialog2;
	// Back button
	public GameObject backButton;

	// Pressed button index.
	private int selectedIndex = 0;
	// Flag for using answer.
	private bool answerFlag = false;
	// Selected hint item.
	private HintItem selectedHintItem = null;

	// List of hint button instances.
	private List<GameObject> hintButtonList = new List<GameObject> ();

	// Storeage savePositions for scrollview.
	public Vector2 savedPositionForParentList;
	/// <summary>
	/// Both are captured in Awake, before any sliding of parentView happens.
	/// </summary>
	public Vector2 savedPositionForParentDetail;

	// Ad reward handler.
	private RewardBasedVideoAd rewardBasedVideo;

	// Flag for detail or not
	private bool detailActive = false;

	/// <summary>
	/// Dialogs are hidden before the buttons are built and the list pane is shown, so the screen
	/// opens on the list.
	/// </summary>
	void Awake ()
	{
		messageDialog1.SetActive (false);
		messageDialog2.SetActive (false);
		createSelectHintButtons ();
		listParentView.SetActive (true);
		detailParentView.SetActive (false);

		// Save for current anchored position.
		RectTransform parentRect = listParentView.transform as RectTransform;
		// Records each pane's anchoredPosition as it is laid out in the scene.
		savedPositionForParentList = parentRect.anchoredPosition;
		RectTransform detailRect = detailParentView.transform as RectTransform;
		savedPositionForParentDetail = detailRect.anchoredPosition;
	}

	public void OpenListParentView(){
		listParentView.SetActive (true);
		detailParentView.SetActive (false);
	}

	public void OpenDetailParentView(){
		listParentView.SetActive (false);
		detailParentView.SetActive (true);
	}

	/// <summary>
	/// Hooks both ad networks' events; OnDestroy removes the same handlers, so any handler added
	/// here must also be removed there.
	/// </summary>
	void Start ()
	{
		Maio.OnFinishedAd += OnFinishedAd;
		Maio.OnClosedAd += OnClosedAd;
		Maio.OnFailed += OnFailed;

		if (AppProperty.Define.adTestMode) {
			Maio.SetAdTestMode (true);
		}

		// New Maio SDK
		Maio.Start ("YOUR_MAIO_MEDIA_ID");

		// Instance is one shared object, so handlers stay attached to it after this component is
		// gone unless OnDestroy removes them.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;

		// Preloads a rewarded video so IsLoaded can already be true when the user confirms.
		RequestRewardBasedVideo ();
	}

	/// <summary>
	/// Does nothing until Start has stored the shared instance.
	/// </summary>
	private void RequestRewardBasedVideo ()
	{
		if (rewardBasedVideo != null) {

			string adid = "YOUR_AD_UNIT_ID";

			AdRequest request = new AdRequest.Builder ().Build ();
			rewardBasedVideo.LoadAd (request, adid);
		}
	}

	/// <summary>
	/// AdMob's reward callback; it unlocks whatever selectedHintItem and answerFlag currently hold.
	/// </summary>
	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{

		// Unlock hint or answer.
		UnlockHint ();

	}

	/// <summary>
	/// A shown AdMob video must be loaded again before another can show, so closing restarts Maio
	/// and requests the next video.
	/// </summary>
	public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
	{
		// Load next ads.
		Maio.Start ("YOUR_MAIO_MEDIA_ID");
		RequestRewardBasedVideo ();
	}

	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
	}


	/// <summary>
	/// Maio is preferred; AdMob is tried only when Maio has nothing ready.
	/// </summary>
	public void OnShowAd ()
	{
		bool adShown = false;
		if (Maio.CanShow () == true) {
			Maio.Show ();
			adShown = true;
		} else if (rewardBasedVideo.IsLoaded () == true) {
			rewardBasedVideo.Show ();
			adShown = true;
		}

		// With neither network ready, the error dialog opens and both are asked to load again, so
		// a later tap may succeed.
		if(adShown != true){
			displayErrorMessage ();
			Maio.Start ("YOUR_MAIO_MEDIA_ID");
			RequestRewardBasedVideo ();
		}
	}

	public void OnDestroy ()
	{
		Maio.OnFinishedAd -= OnFinishedAd;
		Maio.OnClosedAd -= OnClosedAd;
		Maio.OnFailed -= OnFailed;

		rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
	}

	public void OnInitialized ()
	{
	}

	public void OnChangedCanShow (string zoneId, bool newValue)
	{
	}

	public void OnStartAd (string zoneId)
	{
	}

	public void OnFinishedAd (string zoneId, int playtime, bool skipped, string rewardParam)
	{
		// A skipped ad unlocks nothing.
		if (!skipped) {
			UnlockHint ();
		}
	}

	public void OnClickedAd (string zoneId)
	{
	}

	public void OnClosedAd (string zoneId)
	{
	}

	public void OnFailed (string zoneId, Maio.FailReason reason)
	{
	}

	private void Saver_OnLoaded (object obj)
	{
	}

	private void Saver_OnSaved (object obj)
	{
	}

	private void createSelectHintButtons ()
	{
		// Buttons are parented to Viewport/Content so its VerticalLayoutGroup stacks them in list
		// order.
		RectTransform viewportContentObject = listParentView.transform.Find ("Viewport/Content").GetComponent<RectTransform> ();
		VerticalLayoutGroup buttonLayout = viewportContentObject.GetComponent<VerticalLayoutGroup> ();
		float listSpacing = viewportContentObject.GetComponent<VerticalLayoutGroup> ().spacing;

		// Get size parameters.
		float buttonWidth = buttonPrefab.GetComponent<LayoutElement> ().preferredWidth;
		float buttonHeight = buttonPrefab.GetComponent<LayoutElement> ().preferredHeight;

		// One button per entry of the shared save data, in order, so a button's hintIndex, its
		// place in hintButtonList and its hintDatas index all match; UnlockHint and
		// ResetUnlockDataForParentList rely on this.
		for (int index = 0; index < SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas.Count; index++) {
			HintItem hintItem = SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas [index];
			// Instantiate button.
			GameObject prefabInstance = GameObject.Instantiate (buttonPrefab);
			// Passing false keeps the prefab's local layout values instead of preserving its world
			// position.
			prefabInstance.transform.SetParent (buttonLayout.transform, false);

			// Set hint title text.
			RectTransform hintTitleTextRect = prefabInstance.transform.Find ("TitleText").GetComponent<RectTransform> ();
			Text hintTitleText = hintTitleTextRect.GetComponent<Text> ();
			// Only the exact system language Japanese gets the JP text; every other language falls
			// back to EN, here and in the dialogs below.
			if (Application.systemLanguage.ToString () == "Japanese") {
				hintTitleText.text = hintItem.hintTitleJP;
			} else {
				hintTitleText.text = hintItem.hintTitleEN;
			}

			// Set lock icon for unlocking hint.
			if(hintItem.unlockHint == true){
				// An already-unlocked hint hides its icon; a locked one leaves the prefab's icon
				// as it is.
				RectTransform hintLockImageIconRect = prefabInstance.transform.Find ("HintLockImage").GetComponent<RectTransform> ();
				Image hintLockImageImage = hintLockImageIconRect.GetComponent<Image> ();
				hintLockImageImage.enabled = false;
			}
			if(hintItem.unlockAnswer == true){
				RectTransform answerLockImageIconRect = prefabInstance.transform.Find ("AnswerLockImage").GetComponent<RectTransform> ();
				Image answerLockImageImage = answerLockImageIconRect.GetComponent<Image> ();
				answerLockImageImage.enabled = false;
			}

			// Configure hint item.
			SelectHintButton eachButton = prefabInstance.GetComponent<SelectHintButton> ();
			// The button holds the same HintItem object as the save list, so unlocking through it
			// changes the saved data.
			eachButton.hintItem = hintItem;
			eachButton.hintIndex = index;

			// Collect button instances.
			hintButtonList.Add (prefabInstance);
		}
	}

	public void ResetScrollPositionForParentList ()
	{
		ScrollRect scrollRect = listParentView.GetComponent<ScrollRect> ();
		// A normalized position of (0,1) is the left and top end, so the list scrolls back to its
		// start.
		scrollRect.normalizedPosition = new Vector2 (0, 1);
	}

	public void ResetScrollPositionForParentDetail ()
	{
		ScrollRect scrollRect = detailParentView.GetComponent<ScrollRect> ();
		scrollRect.normalizedPosition = new Vector2 (0, 1);
	}

	public void DisplayMessageForUnlockHint (HintItem receivedHintItem, int receivedHintIndex)
	{
		// Records the choice for the reward callbacks; answerFlag false means the hint, not the
		// answer, will be unlocked.
		if (messageDialog2 != null && (receivedHintItem != null)) {
			selectedHintItem = receivedHintItem;
			selectedIndex = receivedHintIndex;
			answerFlag = false;
			Text messageText = messageDialog2.transform.Find ("Container/MessageBlock/Message").GetComponent<Text> ();
			if (Application.systemLanguage.ToString () == "Japanese") {
				messageText.text = "動画を視聴して\nヒントを解放しますか？";
			} else {
				messageText.text = "Would you like to watch videos and unlock hint？";
			}
		}
		messageDialog2.SetActive (true);
	}

	public void DisplayMessageForUnlockAnswer (HintItem receivedHintItem, int receivedHintIndex)
	{
		// Same as the hint dialog, but answerFlag true makes UnlockHint unlock the answer.
		if (messageDialog2 != null && (receivedHintItem != null)) {
			selectedHintItem = receivedHintItem;
			selectedIndex = receivedHintIndex;
			answerFlag = true;
			Text messageText = messageDialog2.transform.Find ("Container/MessageBlock/Message").GetComponent<Text> ();
			if (Application.systemLanguage.ToString () == "Japanese") {
				messageText.text = "動画を視聴して\n答えを解放しますか？";
			} else {
				messageText.text = "Would you like to watch videos and unlock answer？";
			}
		}
		messageDialog2.SetActive (true);
	}

	public void RefreshDetailView (HintItem receivedHintItem, bool answer)
	{
		// The scroll is reset even when the detail pane is already open.
		ResetScrollPositionForParentDetail ();

		// detailActive blocks a second open so the 750-unit slide is applied only once per open;
		// ButtonClickForBack clears it.
		if (!detailActive) {
			Text detailText = detailParentView.transform.Find ("Viewport/Content/Text").GetComponent<Text> ();
			if (answer == true) {
				if (Application.systemLanguage.ToString () == "Japanese") {
					// Replace turns the two-character sequence backslash-n stored in the text data
					// into real line breaks.
					detailText.text = receivedHintItem.hintAnswerDescriptionJP.Replace ("\\n", "\n");
				} else {
					detailText.text = receivedHintItem.hintAnswerDescriptionEN.Replace ("\\n", "\n");
				}
			} else {
				if (Application.systemLanguage.ToString () == "Japanese") {
					detailText.text = receivedHintItem.hintDescriptionJP.Replace ("\\n", "\n");
				} else {
					detailText.text = receivedHintItem.hintDescriptionEN.Replace ("\\n", "\n");
				}
			}
			backButton.SetActive (true);
			detailActive = true;

			OpenDetailParentView ();
			// Moves parentView 750 units left; ButtonClickForBack moves it the same amount right,
			// so the two amounts must stay equal.
			parentView.transform.localPosition = new Vector3 (parentView.transform.localPosition.x - 750.0f, parentView.transform.localPosition.y, parentView.transform.localPosition.z);
		}
	}

	private void PlaySoundEffect (string key)
	{
		bool isMute = PlayerPrefsX.GetBool ("SOUND");
		if (isMute == false) {
			SeManager.Instance.PlayImmediately (key);
		}
	}

	// Back button is clicked.
	public void ButtonClickForBack() {
		// Acts only while the detail pane is open, so repeated taps cannot shift parentView twice.
		if (detailActive) {
			PlaySoundEffect ("se_button1");
			backButton.SetActive (false);
			detailActive = false;

			OpenListParentView ();
			parentView.transform.localPosition = new Vector3 (parentView.transform.localPosition.x + 750.0f, parentView.transform.localPosition.y, parentView.transform.localPosition.z);
		}
	}
		
	// OK and Cacel button for video ads.
	public void ButtonClickForUnlockOk()
	{
		// The question dialog closes before the ad is tried; if no ad is ready, OnShowAd opens the
		// error dialog instead.
		messageDialog2.SetActive (false);
		PlaySoundEffect ("se_button1");
		OnShowAd ();
	}

	public void displayErrorMessage(){
		// Shown only while selectedIndex lies within the save list; with 5 items, index 4 passes
		// and 5 does not.
		if (messageDialog1 != null && (SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas.Count > selectedIndex)) {
			Text messageText = messageDialog1.transform.Find ("Container/MessageBlock/Message").GetComponent<Text> ();
			if (Application.systemLanguage.ToString () == "Japanese") {
				messageText.text = "動画広告の読み込みができません。時間を空けて再度お試しください";
			} else {
				messageText.text = "You can not load video ads.Please leave a while and try again.";
			}
			messageDialog1.SetActive (true);
		}
	}

	public void UnlockHint ()
	{
		// Nothing happens until one of the dialogs has set selectedHintItem.
		if (selectedHintItem != null) {
			// Save unlock flag.
			if (answerFlag) {
				selectedHintItem.unlockAnswer = true;
			} else {
				selectedHintItem.unlockHint = true;
			}
			// Writes the whole save data under the fixed key right after the flag changes, so the
			// unlock survives a restart.
			Saver.Save (SingletonMonoBehaviour<GameManager>.Instance.saveData, "SAVE_V1.0.0");

			// Disable lock icon.
			if (hintButtonList.Count > selectedIndex) {
				// selectedIndex picks the right button because buttons were built in hintDatas
				// order.
				GameObject eachButton = hintButtonList [selectedIndex];
				RectTransform lockImageRect = null;
				if (answerFlag) {
					lockImageRect = eachButton.transform.Find ("AnswerLockImage").GetComponent<RectTransform> ();
				} else {
					lockImageRect = eachButton.transform.Find ("HintLockImage").GetComponent<RectTransform> ();
				}
				Image lockImage = lockImageRect.GetComponent<Image> ();
				lockImage.enabled = false;

				// Congraturation message
				if (messageDialog1 != null && (SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas.Count > selectedIndex)) {
					// The congratulation reuses messageDialog1, the same dialog as the load error,
					// with text chosen by answerFlag.
					Text messageText = messageDialog1.transform.Find ("Container/MessageBlock/Message").GetComponent<Text> ();
					if (answerFlag) {
						if (Application.systemLanguage.ToString () == "Japanese") {
							messageText.text = "答えを解放しました！";
						} else {
							messageText.text = "New answer has been unlocked!";
						}
					} else {
						if (Application.systemLanguage.ToString () == "Japanese") {
							messageText.text = "ヒントを解放しました！";
						} else {
							messageText.text = "New hint has been unlocked!";
						}
					}
					messageDialog1.SetActive (true);
				}
			}
		}
	}

	public void ResetUnlockDataForParentList()
	{
		// Get parent.
		RectTransform viewportContentObject = listParentView.transform.Find ("Viewport/Content") as RectTransform;
		// Loops over the content's child count while reading hintButtonList by index, so the two
		// must have the same length.
		for (int index = 0; index < viewportContentObject.childCount; index++) {
			GameObject eachButton = hintButtonList [index];
			SelectHintButton eachInstance = eachButton.GetComponent<SelectHintButton> ();
			if (eachInstance.hintItem.unlockHint == true) {
				RectTransform hintLockImageIconRect = eachButton.transform.Find ("HintLockImage").GetComponent<RectTransform> ();
				Image hintLockImageImage = hintLockImageIconRect.GetComponent<Image> ();
				hintLockImageImage.enabled = true;
				// Clearing the flag on the shared HintItem re-locks it in the save data held in
				// memory.
				eachInstance.hintItem.unlockHint = false;
			}
			if (eachInstance.hintItem.unlockAnswer == true) {
				RectTransform answerLockImageIconRect = eachButton.transform.Find ("AnswerLockImage").GetComponent<RectTransform> ();
				Image answerLockImageImage = answerLockImageIconRect.GetComponent<Image> ();
				answerLockImageImage.enabled = true;
				eachInstance.hintItem.unlockAnswer = false;
			}
			// Rebinds the button to the current hintDatas entry at the same index.
			eachInstance.hintItem = SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas [index];
		}
	}

	public void ButtonClickForUnlockCancel()
	{
		// Closes both dialogs, so the same handler dismisses the video question and the result or
		// error message.
		messageDialog1.SetActive (false);
		messageDialog2.SetActive (false);
		PlaySoundEffect ("se_button1");
	}
}
