using UnityEngine;

/// <summary>
/// Attaching this script to a camera allows to take UI coordinate system into consideration when displaying objects.
/// </summary>
/// <summary>
/// 将该脚本附加到一个相机允许在显示对象时将UI坐标系统考虑在内。
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour {
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start() {
        mCam = GetComponent<Camera>();
        // The fallback runs only once in Start, so sourceCamera stays null if no main camera
        // exists then.
        if (sourceCamera == null) sourceCamera = Camera.main;
    }
    
    void LateUpdate() {
        if (topLeft != null && bottomRight != null) {
            // Only topLeft's active state is checked. While it is inactive, the camera is switched
            // off and its rect is left unchanged.
            if(topLeft.gameObject.activeInHierarchy) {
                Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
                // Screen y grows upward, so the rect starts at bottomRight's y. With a 1000x800
                // screen, topLeft at (100,700) and bottomRight at (500,300), the rect is (0.1,
                // 0.375, 0.4, 0.5).
                Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // Normalized viewport coordinates
                Rect sr = new Rect(
                    v0.x / Screen.width,
                    v1.y / Screen.height,
                    (v1.x - v0.x) / Screen.width,
                    (v0.y - v1.y) / Screen.height);
            
                float screenSize = fullSize * sr.height;

                // Avoid floating operations when not needed
                if (sr != mCam.rect) mCam.rect = sr;
                if (mCam.orthographicSize != screenSize) mCam.orthographicSize = screenSize;
                mCam.enabled = true;
            }
            else if (mCam.enabled) {
                mCam.enabled = false;
            }
        }
    }
}
