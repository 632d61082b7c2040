/*
 * Holds serializable camera settings: field of view, near and far distances, and a position,
 * rotation and scale.
 */
namespace Data {
    /// <summary>
    /// WheelCamera是用来显示摄像机效果的类
    /// </summary>
    [System.Serializable]
    public class WheelCamera
    {
        public float fieldOfView;
        public float near;
        public float far;
        public Vector3f pos;
        public Vector3f rot;
        public Vector3f scale;
    }
}
