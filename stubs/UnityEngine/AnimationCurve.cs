// Stand-in for the Unity engine: AnimationCurve, keys joined by Hermite curves as Unity evaluates them.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public int tangentMode;
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> mKeys = new List<Keyframe>();

        public int AddKey(Keyframe key)
        {
            // A key at a time already present is added here; Unity adds none and returns -1.
            int i = mKeys.FindIndex(k => k.time > key.time);
            if (i < 0) i = mKeys.Count;
            mKeys.Insert(i, key);
            return i;
        }

        public float Evaluate(float time)
        {
            if (mKeys.Count == 0) return 0f;
            if (time <= mKeys[0].time) return mKeys[0].value;
            for (int i = 1; i < mKeys.Count; i++)
            {
                Keyframe a = mKeys[i - 1];
                Keyframe b = mKeys[i];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                float t = dt > 0f ? (time - a.time) / dt : 0f;
                float t2 = t * t;
                float t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
                    + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return mKeys[mKeys.Count - 1].value;
        }
    }
}
