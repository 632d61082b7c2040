/*
 * Test panel with three OnGUI buttons. Each button clears the color buffer to black and then
 * activates exactly one of _wholeBg, _frameBg and _old while deactivating the other two.
 */
using UnityEngine;
using System.Collections;

public class TestWheel : MonoBehaviour {

    public GameObject _wholeBg;
    public GameObject _frameBg;
    public GameObject _old;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 200, 100, 100), "1"))
        {
            // The arguments skip the depth buffer and clear only the color buffer, to black.
            GL.Clear(false, true, Color.black);

            _wholeBg.SetActive(true);
            _frameBg.SetActive(false);

            _old.SetActive(false);
        }

        if (GUI.Button(new Rect(0, 300, 100, 100), "2"))
        {
            GL.Clear(false, true, Color.black);

            _wholeBg.SetActive(false);
            _frameBg.SetActive(true);

            _old.SetActive(false);
        }

        if (GUI.Button(new Rect(0, 400, 100, 100), "3"))
        {
            GL.Clear(false, true, Color.black);
            _wholeBg.SetActive(false);
            _frameBg.SetActive(false);

            _old.SetActive(true);
        }
    }

    /// <summary>
    /// Deactivates the GameObject of every active camera, waits two seconds, then reactivates the
    /// same list. FindObjectsOfType returns only active objects, so cameras that were already
    /// inactive stay off.
    /// </summary>
    IEnumerator UpdateCamera()
    {
        Camera[] cameraList = FindObjectsOfType<Camera>();
        foreach (Camera c in cameraList)
        {
            Debug.Log(c.gameObject.name);
            c.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(2.0f);
        
        foreach (Camera c in cameraList)
        {
            c.gameObject.SetActive(true);
        }
    }
}
