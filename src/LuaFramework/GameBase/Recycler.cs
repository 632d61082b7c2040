using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework.GameBase
{
    /// <summary>
    /// An object that a Recycler hands out again: Reset readies it for use, Clean puts it away.
    /// </summary>
    public interface IRecycle
    {
        bool recycled { get; set; }

        void Reset();

        void Clean();
    }

    /// <summary>
    /// A pool: Get reuses a disposed object or makes one with the given function, Dispose puts one
    /// back, Destroy drops them all.
    /// </summary>
    public class Recycler<T> where T : class, IRecycle
    {
        private readonly Func<T> mCreate;
        private readonly Stack<T> mFree = new Stack<T>();
        private readonly List<T> mAll = new List<T>();

        public Recycler(Func<T> create)
        {
            mCreate = create;
        }

        public T Get()
        {
            T item = mFree.Count > 0 ? mFree.Pop() : null;
            if (item == null)
            {
                item = mCreate();
                mAll.Add(item);
            }
            item.recycled = false;
            item.Reset();
            return item;
        }

        public void Dispose(T item)
        {
            if (item == null || item.recycled) return;
            item.Clean();
            item.recycled = true;
            mFree.Push(item);
        }

        public void Destroy()
        {
            foreach (T item in mAll)
            {
                Component c = item as Component;
                if (c != null) UnityEngine.Object.Destroy(c.gameObject);
            }
            mAll.Clear();
            mFree.Clear();
        }
    }
}
