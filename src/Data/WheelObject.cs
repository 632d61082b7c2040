namespace Data {
    /// <summary>
    /// WheelObject是用来显示灯光特效的类
    /// </summary>
    [System.Serializable]
    public class WheelObject
    {
        /// <summary>
        /// 位置
        /// </summary>
        public Vector3f pos;

        /// <summary>
        /// 旋转
        /// </summary>
        public Vector3f rot;

        /// <summary>
        /// 缩放
        /// </summary>
        public Vector3f scale;

        //被谁关联的索引
        public int index;
    }
}
