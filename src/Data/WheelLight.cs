namespace Data {
    /// <summary>
    /// WheelLight是用来显示灯光特效的类
    /// </summary>
    [System.Serializable]
    public class WheelLight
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
