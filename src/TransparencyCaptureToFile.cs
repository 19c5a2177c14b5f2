/*
 * Pressing C starts a coroutine that waits for the end of the frame and then saves a
 * transparent-background PNG of the main camera view through zzTransparencyCapture.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 白と黒の背景でスクリーンショットを取り、
/// 背景部分が透過されたスクリーンショットを取得するStatic型クラス。
/// 透過部分の生成には一度黒い背景でレンダリングされ、
/// もう一度白い背景でレンダリングされた合計２回描画が行われる。
/// PC版の場合はCキーでキャプチャ
/// </summary>
public class TransparencyCaptureToFile : MonoBehaviour
{
    public string readMe = "PCの「C」キーでキャプチャできます";
    public string outputFilePath = "D:\\01app\\266脱出ゲーム\\サンプル"; //絶対パス
    public string outputFileName = "default";

    public IEnumerator capture()
    {
        //Canvas要素が使われている場合はこの待機処理が必要
        yield return new WaitForEndOfFrame();

        // The path is outputFilePath, a slash, then outputFileName plus .png, so the default name
        // gives default.png.
        zzTransparencyCapture.captureScreenshot(outputFilePath + "/" + outputFileName + ".png");
    }


    //PC用 「C」キーでスクリーン保存
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {         
            StartCoroutine(capture());
            
        }
    }
}
