/*
 * Stores a serializable position, rotation and scale, plus an int index, for one foreground light
 * element.
 */
namespace Data {
    [System.Serializable]
    public class WheelForeLight 
    {
        //位置        
        public Vector3f pos;
        //旋转        
        public Vector3f rot;
        //缩放        
        public Vector3f scale;
        //被谁关联的索引
        public int index;
    }
}
