/*
 * Downloads files off the main thread and reports back on it. AddEvent starts a thread-pool task
 * that fetches the URL through one static HttpClient and writes the bytes to the file. On success
 * it queues the event's key, the file path and the callback in finished. Update empties that queue
 * on the main thread, so callbacks run there in the order the downloads finished. A failed
 * download, or an event with any other key, never reaches the queue, so its callback is never
 * called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace LuaFramework.Manager
{
    public class ThreadEvent
    {
        public string Key;
        public List<object> evParams = new List<object>();
    }

    public class NotiData
    {
        public string evName;
        public object evParam;

        public NotiData(string name, object param)
        {
            evName = name;
            evParam = param;
        }
    }

    /// <summary>
    /// Runs work off the main thread: for ConstEvent.UpdateDownload it downloads evParams[0] to the
    /// file evParams[1]. The callback runs on the main thread, in the next Update, with the file path.
    /// </summary>
    public class ThreadManager : AppView
    {
        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// The download tasks fill this queue and Update empties it, so every access holds its
        /// lock.
        /// </summary>
        private readonly Queue<KeyValuePair<NotiData, Action<NotiData>>> finished = new Queue<KeyValuePair<NotiData, Action<NotiData>>>();

        public void AddEvent(ThreadEvent ev, Action<NotiData> func)
        {
            Task.Run(async () =>
            {
                if (ev.Key != ConstEvent.UpdateDownload)
                {
                    return;
                }
                string url = ev.evParams[0].ToString();
                string file = ev.evParams[1].ToString();
                try
                {
                    byte[] data = await client.GetByteArrayAsync(url);
                    File.WriteAllBytes(file, data);
                }
                catch (Exception e)
                {
                    Debug.LogError("Download failed: " + url + " " + e.Message);
                    return;
                }
                lock (finished)
                {
                    // The callback is queued rather than called here, because this code runs on a
                    // pool thread.
                    finished.Enqueue(new KeyValuePair<NotiData, Action<NotiData>>(new NotiData(ev.Key, file), func));
                }
            });
        }

        void Update()
        {
            while (true)
            {
                KeyValuePair<NotiData, Action<NotiData>> item;
                lock (finished)
                {
                    if (finished.Count == 0)
                    {
                        return;
                    }
                    item = finished.Dequeue();
                }
                if (item.Value != null)
                {
                    item.Value(item.Key);
                }
            }
        }
    }
}
