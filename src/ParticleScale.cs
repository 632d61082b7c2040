/*
 * Keeps a particle object's scale matched to the screen shape. The factor is the UI-root-adjusted
 * width-to-height ratio divided by the 1370 by 768 reference ratio. It is applied to the scale
 * captured in Awake, and Update recomputes it when the stored size and the screen size differ.
 */
using UnityEngine;

public class ParticleScale : MonoBehaviour {
    float factor = 0;//缩放比
    Transform trans;
    int fixHeight = 768;
    int fixWidth = 1370;
    int curWidth = Screen.width;
    int curHeight = Screen.height;
    bool isFixWidth = true;
    UIRoot root;
    /// <summary>
    /// The original scale is read once in Awake, so each recompute multiplies the base scale and
    /// not an already scaled one.
    /// </summary>
    Vector3 localScale = Vector3.one;
    // Use this for initialization
    void Awake () {
        trans = transform;
        localScale = trans.localScale;
        var uiRootName = "GUI";
        var guiRoot = GameObject.Find(uiRootName);
        // Without a "GUI" object carrying a UIRoot, the raw screen size is used.
        if (guiRoot != null) {
            root = guiRoot.GetComponent<UIRoot>();
            if (root != null) {
                //缩放比例
                var scale = (float)root.activeHeight / Screen.height;
                curWidth = Mathf.CeilToInt(Screen.width * scale);
                curHeight = Mathf.CeilToInt(Screen.height * scale);
            }
        }
        if (isFixWidth) {
            // Example: with activeHeight 768 and a 1536 by 768 screen, curWidth is 1536 and
            // curHeight is 768, so the factor is 1536 / 1370, about 1.12.
            factor = (float)curWidth * fixHeight / (fixWidth * curHeight);
        }
        trans.localScale = localScale * factor;
	}
	
	// Update is called once per frame
	void Update () {
	    // Compares the stored, possibly root-scaled size with the raw screen size, and recomputes
	    // when they differ.
	    if(curWidth != Screen.width || curHeight != Screen.height) {
            if (root != null) {
                //缩放比例
                var scale = (float)root.activeHeight / Screen.height;
                curWidth = Mathf.CeilToInt(Screen.width * scale);
                curHeight = Mathf.CeilToInt(Screen.height * scale);
            }
            if (isFixWidth) {
                factor = (float)curWidth * fixHeight / (fixWidth * curHeight);
            }
            trans.localScale = localScale * factor;
        }
	}
}
