namespace Data {
    /// <summary>
    /// Symbol间隔类
    /// </summary>
    [System.Serializable]
    public class WheelGap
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
