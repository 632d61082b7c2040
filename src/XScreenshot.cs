/*
 * Saves numbered PNG captures of the main camera once per frame while a session runs. W calls
 * BeginCaptureScreenshot, which sets m_bScreenshotRunning, resets the file index and starts the
 * CaptureScreenshot coroutine. S calls StopCaptureScreenshot, which clears the flag so the capture
 * loop ends when it next checks it. The flag and m_dwScreenshotIndex are the state the key
 * handling and the coroutine share.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class XScreenshot : MonoBehaviour
{
    /// <summary>
    /// Set while a session runs; it keeps a second start from launching another coroutine and ends
    /// the capture loop when cleared.
    /// </summary>
    public bool m_bScreenshotRunning = false;
    /// <summary>
    /// File name is save path + name + index + ".png" with nothing in between, so a folder path
    /// needs its own trailing separator. With an empty path, index 3 writes "Screenshot-3.png"
    /// relative to the working directory.
    /// </summary>
    public string m_strSavePath = string.Empty;
    public string m_strScreenshotName = "Screenshot-";
    
    /// <summary>
    /// Next file number; it is reset to 0 on both start and stop, so a new session overwrites the
    /// files of the previous one.
    /// </summary>
    private int m_dwScreenshotIndex = 0;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            BeginCaptureScreenshot();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            StopCaptureScreenshot();
        }
    }

    /// <summary>
    /// 开始截图
    /// </summary>
    public void BeginCaptureScreenshot()
    {
        if (!m_bScreenshotRunning)
        {
            m_bScreenshotRunning = true;
            // Clean Data
            CleanData();
            StartCoroutine(CaptureScreenshot());
        }
    }

    IEnumerator CaptureScreenshot()
    {
        while (m_bScreenshotRunning)
        {
            // The capture is sized to the current screen on every pass, so a resize changes the
            // size of later images.
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            // 创建一个RenderTexture对象
            RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);

            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
            Camera.main.targetTexture = rt;
            Camera.main.Render();

            // 激活这个rt, 并从中中读取像素。
            RenderTexture.active = rt;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素
            screenShot.Apply();

            // 重置相关参数，以使用camera继续在屏幕上显示
            Camera.main.targetTexture = null;
            RenderTexture.active = null; // added to avoid errors
            GameObject.Destroy(rt);

            // 最后将这些纹理数据，成一个png图片文件
            byte[] bytes = screenShot.EncodeToPNG();
            // A new texture is allocated on each pass, so it is destroyed as soon as its PNG bytes
            // have been taken.
            GameObject.Destroy(screenShot);
            string filename = string.Format("{0}{1}{2}.png", m_strSavePath, m_strScreenshotName, m_dwScreenshotIndex);
            File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("截屏了一张照片: {0}", filename));

            m_dwScreenshotIndex ++;

            // Resumes at the end of the frame, which gives at most one capture per rendered frame.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 停止截图
    /// </summary>
    public void StopCaptureScreenshot()
    {
        if (m_bScreenshotRunning)
        {
            m_bScreenshotRunning = false;
            // Clean Data
            CleanData();
            StopCoroutine(CaptureScreenshot());
        }
    }

    void CleanData()
    {
       m_dwScreenshotIndex = 0;
    }
}
