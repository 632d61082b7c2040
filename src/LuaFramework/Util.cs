using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace LuaFramework
{
    public static class Util
    {
        /// <summary>
        /// The writable folder the bundles are extracted and downloaded to; ends in "/".
        /// </summary>
        public static string DataPath
        {
            get { return Application.persistentDataPath + "/" + AppConst.AppName + "/"; }
        }

        /// <summary>
        /// The saved player, kept outside DataPath so that a fresh extraction keeps it.
        /// </summary>
        public static string PlayerDataPath
        {
            get { return Application.persistentDataPath + "/PlayerInfo.json"; }
        }

        /// <summary>
        /// The packaged content (StreamingAssets); ends in "/".
        /// </summary>
        public static string AppContentPath()
        {
            return Application.streamingAssetsPath + "/";
        }

        /// <summary>
        /// The game can start only with its packaged content in place.
        /// </summary>
        public static bool CheckEnvironment()
        {
            if (!File.Exists(AppContentPath() + AppConst.VERSION_FILE_SECTION))
            {
                Debug.LogError("Packaged content is missing: " + AppContentPath() + AppConst.VERSION_FILE_SECTION);
                return false;
            }
            return true;
        }

        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        /// <summary>
        /// Unix time in milliseconds.
        /// </summary>
        public static long GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Whether the timestamp (Unix ms) falls on today's local date.
        /// </summary>
        public static bool IsSameDay(long timeStamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timeStamp).LocalDateTime.Date == DateTime.Now.Date;
        }

        public static string GenerateUuid(int length)
        {
            const string chars = "0123456789abcdefghijklmnopqrstuvwxyz";
            char[] id = new char[length];
            for (int i = 0; i < length; i++)
            {
                id[i] = chars[UnityEngine.Random.Range(0, chars.Length)];
            }
            return new string(id);
        }

        /// <summary>
        /// A whole number with thousands separators, "1234567" to "1,234,567"; other text is
        /// returned as it is.
        /// </summary>
        public static string ConvertToFormatWithOut(string value)
        {
            long number;
            if (!long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return value;
            }
            return number.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A random index chosen in proportion to the weights; -1 when they add up to nothing.
        /// </summary>
        public static int GetSpinResultByWeight(List<int> weights)
        {
            int total = 0;
            foreach (int w in weights)
            {
                total += w;
            }
            if (total <= 0)
            {
                return -1;
            }
            int roll = UnityEngine.Random.Range(0, total);
            for (int i = 0; i < weights.Count; i++)
            {
                roll -= weights[i];
                if (roll < 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The same values in the same order.
        /// </summary>
        public static bool CompareTwoList(List<int> a, List<int> b)
        {
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Calls func(go, param) when go is clicked, replacing any earlier click handler of go.
        /// </summary>
        public static void AddClick(GameObject go, Action<GameObject, object> func, object param)
        {
            UIEventListener.Get(go).onClick = (GameObject g) => func(g, param);
        }

        /// <summary>
        /// Calls the Lua function module.func; null when Lua has not started or has no such function.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
            if (luaMgr == null)
            {
                return null;
            }
            return luaMgr.CallFunction(module + "." + func, args);
        }
    }
}
