/*
 * Unity component that only holds a public integer index; its Start and Update methods do nothing.
 */
using UnityEngine;

public class CameraObj : MonoBehaviour
{  
    public int index;

    void Start()
    {
    }

    void Update()
    {
    }
}
