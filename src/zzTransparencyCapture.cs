/*
 * Builds a texture with a transparent background by rendering the main camera twice, over solid
 * black and then over solid white, and reading back both images. The per-pixel difference between
 * the two gives each pixel's alpha and its un-blended colour, which are written into the white
 * capture. The camera's clear flags and background colour are restored before returning.
 * captureScreenshot wraps this for the full screen or for writing a PNG file.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 白と黒の背景でスクリーンショットを取り、
/// 背景部分が透過されたスクリーンショットを取得するStatic型クラス。
/// 透過部分の生成には一度黒い背景でレンダリングされ、
/// もう一度白い背景でレンダリングされた合計２回描画が行われる。
/// </summary>
public class zzTransparencyCapture
{
    /// <summary>
    /// 透過Capture
    /// </summary>
    /// <param name="pRect">取得位置の指定</param>
    /// <returns>透過された画像</returns>
    public static Texture2D capture(Rect pRect)
    {
        //どの場合でもmainCameraで行う
        var camera = Camera.main;

        Texture2D result;
        var cameraClearFlags = camera.clearFlags;
        var backgroundColor = camera.backgroundColor;

        camera.clearFlags = CameraClearFlags.SolidColor;

        //黒い背景で最初の描画を行い、そのあとCaptureで画像として読み取る
        camera.backgroundColor = Color.black;
        // Render draws immediately and captureView then reads the pixels just drawn, so each read
        // must follow its own Render call.
        camera.Render();
        var capBlack = captureView(pRect);

        //白い背景で次の描画を行い、そのあとCaptureで画像として読み取る
        camera.backgroundColor = Color.white;
        camera.Render();
        var capWhite = captureView(pRect);

        //一番目で描画した画像と、
        //二番目で描画した画像を比較し、
        //背景部分の色だけが変わり、レンダリングオブジェクトが変わらないことを
        //利用する形で透過Textureを生成する。
        for (var i = 0; i < capWhite.width; i++)
        {
            for (var j = 0; j < capWhite.height; j++)
            {
                var colorWhenBlack = capBlack.GetPixel(i, j);
                var colorWhenWhite = capWhite.GetPixel(i, j);

                //Clearと画像左下のピクセルは透過度0が帰ってくるので無視する。
                if (colorWhenBlack != Color.clear)
                {
                    // Worked example: a red channel of 0.8 at alpha 0.5 reads 0.4 over black and
                    // 0.9 over white. getAlpha gives 1 + 0.4 - 0.9 = 0.5, and getColor gives 0.4 /
                    // 0.5 = 0.8.
                    capWhite.SetPixel(i, j, getColor(colorWhenBlack, colorWhenWhite));
                }
            }
        }
        // Apply uploads the changed pixels to the GPU copy of the texture. capBlack is only read,
        // so it is destroyed without one.
        capWhite.Apply();

        result = capWhite;

        //後始末
        Object.DestroyImmediate(capBlack);

        camera.backgroundColor = backgroundColor;
        camera.clearFlags = cameraClearFlags;

        return result;
    }

    /// <summary>
    /// 透過Screenshot
    /// </summary>
    /// <returns>透過された画像</returns>
    public static Texture2D captureScreenshot()
    {
        return capture(new Rect(0, 0, Screen.width, Screen.height));
    }

    /// <summary>
    /// PNGでファイル出力
    /// </summary>
    /// <param name="pFileName">ファイルパス・ファイル名.png</param>
    public static void captureScreenshot(string pFileName)
    {
        // The texture is destroyed in finally, so it is freed even when opening or writing the
        // file throws. FileMode.Create overwrites an existing file.
        var tex = captureScreenshot();
        try
        {
            using (var fs = new FileStream(pFileName, FileMode.Create))
            {
                var bw = new BinaryWriter(fs);
                bw.Write(tex.EncodeToPNG());
            }
        }
        finally
        {
            Object.DestroyImmediate(tex);
        }

    }

    /// <summary>
    /// もし、背景色が白の時、背景がcolorWhenBlackだった時、レンダリングオブジェクトのcolorは何かを
    /// 逆算して求めたいピクセルの色を計算し、Colorを求めて返す。
    /// </summary>
    /// <param name="pColorWhenBlack">背景が黒だった時の指定ピクセルの色</param>
    /// <param name="pColorWhenWhite">背景が白だった時の指定ピクセルの色</param>
    /// <returns>透過された指定ピクセルの色</returns>
    private static Color getColor(Color pColorWhenBlack, Color pColorWhenWhite)
    {
        // Alpha is derived from the red channel alone and applied to all three colour channels.
        var alpha = getAlpha(pColorWhenBlack.r, pColorWhenWhite.r);

        return new Color(pColorWhenBlack.r / alpha, pColorWhenBlack.g / alpha, pColorWhenBlack.b / alpha, alpha);
    }

    /// <summary>
    /// もし、背景色が黒なら以下が成り立つ
    ///     レンダリングオブジェクトのcolor * alpha = pColorWhenZero
    /// もし、背景色が白なら以下が成り立つ
    ///     レンダリングオブジェクトのcolor * alpha + (1 - alpha) = pColorWhenOne
    /// 上の連立方程式を解いて
    ///     alpha = 1 - (pColorWhenZero - pColorWhenOne)
    /// が導かれ、下の関数が計算される。
    /// </summary>
    /// <param name="pColorWhenZero">背景色[0]の時のピクセルの色</param>
    /// <param name="pColorWhenOne">背景色[1]の時のピクセルの色</param>
    /// <returns>画像が透過されているかを表現したalpha値</returns>
    private static float getAlpha(float pColorWhenZero, float pColorWhenOne)
    {
        return 1f + pColorWhenZero - pColorWhenOne;
    }

    /// <summary>
    /// スクリーンショットを取得する
    /// </summary>
    /// <param name="pRect">スクリーンショットの位置</param>
    /// <returns>スクリーンショット画像</returns>
    private static Texture2D captureView(Rect pRect)
    {
        // Creates an ARGB32 texture the size of the rectangle, without mipmaps. ReadPixels copies
        // from the active render target, starting at the rectangle's corner, into texel 0,0, and
        // no Apply is called.
        var result = new Texture2D((int)(pRect.width), (int)(pRect.height), TextureFormat.ARGB32, false);

        result.ReadPixels(pRect, 0, 0, false);

        return result;
    }
}
