/*
 * Plays a repeating fade cycle over four images: each image has its own countdown that, every time
 * it reaches zero, resets the image to transparent and starts an iTween fade-in that hands off to
 * a fade-out when it completes. Each image repeats this a fixed number of times per cycle, 4, 1, 3
 * and 2. When all four counts are reached, a shared countdown runs and then resets the counters
 * and alphas so the cycle starts over. Update drives all the timing, while the SetValue, FadeOut
 * and completion methods are reached by name through iTween.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpareController017 : MonoBehaviour {

	//画像
	public GameObject first;						//画像１
	public GameObject second;						//画像２
	public GameObject third;						//画像３
	public GameObject fourth;						//画像４

	//アニメーションカウンター
	private float counterFirst;						//画像１のアニメーションカウンター
	private float counterSecond;					//画像２のアニメーションカウンター
	private float counterThird;						//画像３のアニメーションカウンター
	private float counterFourth;					//画像４のアニメーションカウンター

	/// <summary>
	/// Each spaceTime counts down from its limit at limit units per second, so every wait lasts
	/// about one second whatever the limit; for example, 1.2 drops by 0.6 per half second and hits
	/// 0 after 1 s.
	/// </summary>
	private float spaceTimeAll = 10.0f;				//全体のアニメーション時間
	private float spaceLimitTimeAll = 2.0f;			//全体のアニメーション時間の最大値

	private float spaceTime1 = 10.0f;				//１個目のアニメーション時間
	private float spaceLimitTime1 = 1.2f;			//１個目のアニメーション時間の最大値

	private float spaceTime2 = 10.0f;				//２個目のアニメーション時間
	private float spaceLimitTime2 = 2.0f;			//２個目のアニメーション時間の最大値

	private float spaceTime3 = 10.0f;				//３個目のアニメーション時間
	private float spaceLimitTime3 = 1.5f;			//３個目のアニメーション時間の最大値

	private float spaceTime4 = 10.0f;				//４個目のアニメーション時間
	private float spaceLimitTime4 = 1.7f;			//４個目のアニメーション時間の最大値

	//現在の人数
	private float firstNumber = 4;					//画像１の生成数
	private float secondNumber = 1;					//画像２の生成数
	private float thirdNumber = 3;					//画像３の生成数
	private float fourthNumber = 2;					//画像４の生成数

	void Awake () {
		
	}

	/// <summary>
	/// The times must be set to their limits here: the 10.0 start values exceed the limits, and
	/// Update only counts down when a time is at or below its limit.
	/// </summary>
	void Start () {
		ResetAnimationAll ();

		spaceTime1 = spaceLimitTime1;
		spaceTime2 = spaceLimitTime2;
		spaceTime3 = spaceLimitTime3;
		spaceTime4 = spaceLimitTime4;
		spaceTimeAll = spaceLimitTimeAll;
	}

	// Reset all count for animation
	private void ResetAnimationAll(){
		//アニメーションカウンター
		counterFirst = 0;								//画像１のアニメーションカウンター
		counterSecond = 0;								//画像２のアニメーションカウンター
		counterThird = 0;								//画像３のアニメーションカウンター
		counterFourth = 0;								//画像４のアニメーションカウンター

		// Rest for each
		ResetAnimation1();
		ResetAnimation2 ();
		ResetAnimation3 ();
		ResetAnimation4 ();
	}

	// Reset count for animation1
	private void ResetAnimation1(){

		//１個目のアニメーションをリセット
		first.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);

	}

	// Reset count for animation2
	private void ResetAnimation2 (){

		//２個目のアニメーションをリセット
		second.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
	}

	// Reset count for animation3
	private void ResetAnimation3 (){

		//３個目のアニメーションをリセット
		third.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
	}

	private void ResetAnimation4 (){

		//４個目のアニメーションをリセット
		fourth.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
	}

	// Start speech ballon animation
	private void StartAnimation(){
		StartAnimation1 ();
		StartAnimation2 ();
		StartAnimation3 ();
		StartAnimation4 ();
	}

	// Start speech ballon animation (No1)
	private void StartAnimation1 (){
		FadeIn1 ();
	}

	// Start speech ballon animation (No2)
	private void StartAnimation2 (){
		FadeIn2 ();
	}

	// Start speech ballon animation (No3)
	private void StartAnimation3 (){
		FadeIn3 ();
	}

	// Start speech ballon animation (No4)
	private void StartAnimation4 (){
		FadeIn4 ();
	}

	/// <summary>
	/// Each block runs while its count is short of its target; at zero it resets the alpha,
	/// restarts the wait and starts one fade-in.
	/// </summary>
	void Update ()
	{
		//１個目のアニメーションのカウントが規定値より少ない場合、１個目用のカウンターを更新
		if (counterFirst < firstNumber) {
			//１個目のデータがドロップ間の時間以下なら、時間をカウント
			if (spaceTime1 <= spaceLimitTime1) {
				// With a deltaTime of 0.016, spaceTime1 drops by 0.0192 per frame, from 1.2 to 0
				// in about 63 frames.
				spaceTime1 -= spaceLimitTime1 * Time.deltaTime;
			}

			//１個目のデータがドロップ間の時間以下なら、時間をカウント
			if (spaceTime1 <= 0) {

				//１個目の時間をリセット
				spaceTime1 = 10.0f;

				//１個目のアニメーションをリセット
				ResetAnimation1 ();

				//１個目のデータがドロップする間隔をカウント
				spaceTime1 = spaceLimitTime1;				
				// After the fourth pass counterFirst equals firstNumber and this block stops until
				// the full reset.
				counterFirst += 1;

				//１個目のドロップアニメーションを起動
				StartAnimation1 ();
			}
		}

		//２個目のアニメーションのカウントが規定値より少ない場合、２個目用のカウンターを更新
		if (counterSecond < secondNumber) {
			//２個目のデータがドロップ間の時間以下なら、時間をカウント
			if (spaceTime2 <= spaceLimitTime2) {
				spaceTime2 -= spaceLimitTime2 * Time.deltaTime;
			}

			//２個目のデータがドロップ間の時間以下なら、時間をカウント
			if (spaceTime2 <= 0) {

				//２個目の時間をリセット
				spaceTime2 = 10.0f;

				//２個目のアニメーションをリセット
				ResetAnimation2 ();

				//２個目のデータがドロップする間隔をカウント
				spaceTime2 = spaceLimitTime2;				
				counterSecond += 1;

				//２個目のドロップアニメーションを起動
				StartAnimation2 ();
			}
		}

		//３個目のアニメーションのカウントが規定値より少ない場合、３個目用のカウンターを更新
		if (counterThird < thirdNumber) {
			//3個目のデータがドロップ間の時間以下なら、時間をカウント
			if (spaceTime3 <= spaceLimitTime3) {
				spaceTime3 -= spaceLimitTime3 * Time.deltaTime;
			}

			//３個目のデータがドロップ間の時間以下なら、時間をカウント
			if (spaceTime3 <= 0) {

				//３個目の時間をリセット
				spaceTime3 = 10.0f;

				//３個目のアニメーションをリセット
				ResetAnimation3 ();

				//３個目のデータがドロップする間隔をカウント
				spaceTime3 = spaceLimitTime3;
				counterThird += 1;

				//３個目のドロップアニメーションを起動
				StartAnimation3 ();
			}
		}

		//４個目のアニメーションのカウントが規定値より少ない場合、４個目用のカウンターを更新
		if (counterFourth < fourthNumber) {
			//４個目のデータがドロップ間の時間以下なら、時間をカウント
			if (spaceTime4 <= spaceLimitTime4) {
				spaceTime4 -= spaceLimitTime4 * Time.deltaTime;
			}

			//４個目のデータがドロップ間の時間以下なら、時間をカウント
			if (spaceTime4 <= 0) {

				//４個目の時間をリセット
				spaceTime4 = 10.0f;

				//４個目のアニメーションをリセット
				ResetAnimation4 ();

				//４個目のデータがドロップする間隔をカウント
				spaceTime4 = spaceLimitTime4;
				counterFourth += 1;

				//４個目のドロップアニメーションを起動
				StartAnimation4 ();
			}
		}

		//全体のカウントが規定値を超えた場合、カウンターを初期化
		if(counterFirst == firstNumber && counterSecond == secondNumber && counterThird == thirdNumber && counterFourth == fourthNumber) {
			//全体の時間がドロップ間の時間以下なら、時間をカウント
			if (spaceTimeAll <= spaceLimitTimeAll) {
				// Runs only after all four counts are complete; 2.0 falling at 2.0 per second
				// again gives one second before the reset.
				spaceTimeAll -= spaceLimitTimeAll * Time.deltaTime;
			}

			//全体の時間をチェック
			if (spaceTimeAll <= 0) {

				//全体の時間をリセット
				spaceTimeAll = 10.0f;

				//アニメーションカウントを初期化
				ResetAnimationAll();

				// Restoring the limits after ResetAnimationAll lets the per-image countdowns start
				// again on the next frame, as in Start.
				spaceTime1 = spaceLimitTime1;
				spaceTime2 = spaceLimitTime2;
				spaceTime3 = spaceLimitTime3;
				spaceTime4 = spaceLimitTime4;
				spaceTimeAll = spaceLimitTimeAll;
			}
		}
	}


	/// <summary>
	/// iTween calls this by name when FadeIn1 ends, chaining straight into the fade-out.
	/// </summary>
	private void OnCompleteHandlerIn1(){

		FadeOut1();

	}

	private void OnCompleteHandlerIn2(){

		FadeOut2();

	}

	private void OnCompleteHandlerIn3(){

		FadeOut3();

	}

	private void OnCompleteHandlerIn4(){

		FadeOut4();

	}

	/// <summary>
	/// Called by iTween when a fade-out ends; these take no action, so an image stays transparent
	/// until its next turn.
	/// </summary>
	private void OnCompleteHandlerOut1(){
	}

	private void OnCompleteHandlerOut2(){
	}

	private void OnCompleteHandlerOut3(){
	}

	private void OnCompleteHandlerOut4(){
	}

	//フェードインさせる（１個目）
	public void FadeIn1 ()
	{
		// Tweens a float from 0 to 1 over 0.2 s after a 0.2 s delay, passing each value to
		// SetValue1; the delays differ per image, 0.2, 1.0, 0.5 and 0.7, staggering the four
		// appearances.
		iTween.ValueTo( this.gameObject,iTween.Hash (
			"from", 0.0f,
			"to", 1f,
			"time", 0.2f,
			"delay", 0.2f,
			"onupdate", "SetValue1",
			"oncomplete", "OnCompleteHandlerIn1",
			"oncompletetarget", this.gameObject
		));
	}

	//フェードインさせる（２個目）
	public void FadeIn2 ()
	{
		iTween.ValueTo( this.gameObject,iTween.Hash (
			"from", 0.0f,
			"to", 1f,
			"time", 0.2f,
			"delay", 1.0f,
			"onupdate", "SetValue2",
			"oncomplete", "OnCompleteHandlerIn2",
			"oncompletetarget", this.gameObject
		));
	}

	//フェードインさせる（３個目）
	public void FadeIn3 ()
	{
		iTween.ValueTo( this.gameObject,iTween.Hash (
			"from", 0.0f,
			"to", 1f,
			"time", 0.2f,
			"delay", 0.5f,
			"onupdate", "SetValue3",
			"oncomplete", "OnCompleteHandlerIn3",
			"oncompletetarget", this.gameObject
		));
	}

	//フェードインさせる（４個目）
	public void FadeIn4 ()
	{
		iTween.ValueTo( this.gameObject,iTween.Hash (
			"from", 0.0f,
			"to", 1f,
			"time", 0.2f,
			"delay", 0.7f,
			"onupdate", "SetValue4",
			"oncomplete", "OnCompleteHandlerIn4",
			"oncompletetarget", this.gameObject
		));
	}

	//フェードアウトさせる（１個目）
	public void FadeOut1 ()
	{
		// The fade-out starts at once and takes 0.7 s, so one showing of image 1 lasts 0.2 delay
		// plus 0.2 in plus 0.7 out, 1.1 s.
		iTween.ValueTo( this.gameObject,iTween.Hash (
			"from", 1f,
			"to", 0.0f,
			"time", 0.7f,
			"delay", 0f,
			"onupdate", "SetValue1",
			"oncomplete", "OnCompleteHandlerOut1",
			"oncompletetarget", this.gameObject
		));
	}

	//フェードアウトさせる（２個目）
	public void FadeOut2 ()
	{
		iTween.ValueTo( this.gameObject,iTween.Hash (
			"from", 1f,
			"to", 0.0f,
			"time", 0.7f,
			"delay", 0f,
			"onupdate", "SetValue2",
			"oncomplete", "OnCompleteHandlerOut2",
			"oncompletetarget", this.gameObject
		));
	}

	//フェードアウトさせる（３個目）
	public void FadeOut3 ()
	{
		iTween.ValueTo( this.gameObject,iTween.Hash (
			"from", 1f,
			"to", 0.0f,
			"time", 0.7f,
			"delay", 0f,
			"onupdate", "SetValue3",
			"oncomplete", "OnCompleteHandlerOut3",
			"oncompletetarget", this.gameObject
		));
	}

	//フェードアウトさせる（４個目）
	public void FadeOut4 ()
	{
		iTween.ValueTo( this.gameObject,iTween.Hash (
			"from", 1f,
			"to", 0.0f,
			"time", 0.7f,
			"delay", 0f,
			"onupdate", "SetValue4",
			"oncomplete", "OnCompleteHandlerOut4",
			"oncompletetarget", this.gameObject
		));
	}

	//アルファ値セッター（１個目）
	private void SetValue1(float alpha){
		// Keeps RGB white and changes only alpha; iTween passes the current tweened value here.
		first.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, alpha);
	}

	//アルファ値セッター（２個目）
	private void SetValue2(float alpha){
		second.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, alpha);
	}

	//アルファ値セッター（３個目）
	private void SetValue3(float alpha){
		third.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, alpha);
	}

	//アルファ値セッター（４個目）
	private void SetValue4(float alpha){
		fourth.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, alpha);
	}
}
