using UnityEngine;

/// <summary>
/// Tag component marking a wheel gap; it holds no behaviour of its own.
/// </summary>
public class WheelGapObj : MonoBehaviour {
    /// <summary>
    /// Set in the Inspector; defaults to 0, and nothing here keeps it unique.
    /// </summary>
    public int index;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
