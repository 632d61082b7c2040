using UnityEngine;

namespace LuaFramework.GameBase
{
    /// <summary>
    /// The game clock read by the effects and the long-press check: timeL is the time since start
    /// in milliseconds and DeltaTimeF the last frame's length in seconds, both set each frame.
    /// </summary>
    public class GameTime : MonoBehaviour
    {
        public static long timeL;
        public static float DeltaTimeF;

        void Update()
        {
            timeL = (long)(Time.time * 1000);
            DeltaTimeF = Time.deltaTime;
        }
    }
}
