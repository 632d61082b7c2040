using UnityEngine;

/// <summary>
/// Tag component marking a wheel front light; it holds no behaviour.
/// </summary>
public class WheelForeLightObj : MonoBehaviour {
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
