/*
 * Keeps a list of timer registrations and, once Start has run, calls Run every
 * AppConst.TimerInterval seconds. Run calls TimerUpdate on each registered target that implements
 * ITimerBehaviour. A TimerInfo that is already in the list is not added again.
 */
using System.Collections.Generic;

namespace LuaFramework.Manager
{
    /// <summary>
    /// A timer registration: the target's TimerUpdate is called every AppConst.TimerInterval seconds.
    /// </summary>
    public class TimerInfo
    {
        public object target;

        /// <summary>
        /// className is not stored; only the target is used.
        /// </summary>
        public TimerInfo(string className, object target)
        {
            this.target = target;
        }
    }

    public class TimerManager : AppView
    {
        private readonly List<TimerInfo> objects = new List<TimerInfo>();

        void Start()
        {
            InvokeRepeating("Run", AppConst.TimerInterval, AppConst.TimerInterval);
        }

        public void AddTimerEvent(TimerInfo info)
        {
            if (!objects.Contains(info))
            {
                objects.Add(info);
            }
        }

        public void RemoveTimerEvent(TimerInfo info)
        {
            objects.Remove(info);
        }

        void Run()
        {
            // Loops over a copy, so a TimerUpdate can add or remove registrations without breaking
            // the loop.
            foreach (TimerInfo info in objects.ToArray())
            {
                ITimerBehaviour timer = info.target as ITimerBehaviour;
                if (timer != null)
                {
                    timer.TimerUpdate();
                }
            }
        }
    }
}
