/*
 * Pressing A renders two cameras into one 1000×500 render texture and reads it back into a
 * texture. The image is saved as Screenshot.png under Application.dataPath, and the returned
 * texture is then destroyed.
 */
using UnityEngine;
using System.IO;

public class TestScreenshot : MonoBehaviour {

    public Camera _camera1;
    public Camera _camera2;

    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.Log(Application.dataPath);
            // Only the saved file is kept; the texture returned by CaptureCamera is destroyed
            // straight away.
            Destroy(CaptureCamera(new Rect(0, 0, 1000, 500)));
        }
    }

    Texture2D CaptureCamera(Rect rect)
    {
        // 创建一个RenderTexture对象
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
        
        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
         
        _camera1.targetTexture = rt;
        _camera1.Render();

        // _camera2 renders into the same target after _camera1, so it draws over the first image
        // according to its own clear flags.
        _camera2.targetTexture = rt;
        _camera2.Render();

        // 激活这个rt, 并从中中读取像素。
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素
        screenShot.Apply();

        // 重置相关参数，以使用camera继续在屏幕上显示
        _camera1.targetTexture = null;
        // Both targets are reset before rt is destroyed, so neither camera is left pointing at a
        // destroyed texture.
        _camera2.targetTexture = null;

        RenderTexture.active = null; // added to avoid errors

        GameObject.Destroy(rt);
        // 最后将这些纹理数据，成一个png图片文件
        
        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.dataPath + "/Screenshot.png";
        // The file name is fixed, so each press overwrites the previous screenshot.
        File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("截屏了一张照片: {0}", filename));

        return screenShot;
    }
}
