using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LuaFramework.Manager;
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

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        /// <summary>
        /// Whether the game server can be reached: its connection is up.
        /// </summary>
        public static bool NetAvailable
        {
            get
            {
                NetworkManager network = AppFacade.Instance.GetManager<NetworkManager>(ManagerName.Network);
                return network != null && network.IsConnected;
            }
        }

        /// <summary>
        /// The clock at start-up, from which GetTimeStamp moves on with the player's real time.
        /// </summary>
        private static readonly long sStartTimeStamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - (long)(Time.realtimeSinceStartup * 1000);

        /// <summary>
        /// Unix time in milliseconds.
        /// </summary>
        public static long GetTimeStamp()
        {
            return sStartTimeStamp + (long)(Time.realtimeSinceStartup * 1000);
        }

        private static DateTime Today
        {
            get { return DateTimeOffset.FromUnixTimeMilliseconds(GetTimeStamp()).LocalDateTime.Date; }
        }

        /// <summary>
        /// Whether the timestamp (Unix ms) falls on today's local date.
        /// </summary>
        public static bool IsSameDay(long timeStamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timeStamp).LocalDateTime.Date == Today;
        }

        /// <summary>
        /// Whether the timestamp (Unix ms) falls on yesterday's local date.
        /// </summary>
        public static bool IsSameLastDay(long timeStamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timeStamp).LocalDateTime.Date == Today.AddDays(-1);
        }

        /// <summary>
        /// Seconds as "mm:ss", 125 to "02:05".
        /// </summary>
        public static string GetSecondStringToMinute(int seconds)
        {
            seconds = Math.Max(seconds, 0);
            return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }

        /// <summary>
        /// Seconds as "hh:mm:ss", 3725 to "01:02:05".
        /// </summary>
        public static string GetSecondString(int seconds)
        {
            seconds = Math.Max(seconds, 0);
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        /// <summary>
        /// A place as "1st", "2nd", "3rd", "4th", "11th", "21st".
        /// </summary>
        public static string GenerateRankStr(long rank)
        {
            string suffix = "th";
            if (rank % 100 < 11 || rank % 100 > 13)
            {
                switch (rank % 10)
                {
                    case 1: suffix = "st"; break;
                    case 2: suffix = "nd"; break;
                    case 3: suffix = "rd"; break;
                }
            }
            return rank + suffix;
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
        /// The number without its thousands separators, "1,234" to "1234".
        /// </summary>
        public static string RevertComma(string value)
        {
            return value.Replace(",", string.Empty);
        }

        /// <summary>
        /// A whole number shortened with K, M or B and the given decimals (cut, not rounded):
        /// 1222 to "1.2K", 1222999 to "1.2M", 123 to "123".
        /// </summary>
        public static string ConvertToUnitFormat(double value, int decimals)
        {
            string[] units = { "", "K", "M", "B" };
            int unit = 0;
            decimal number = (decimal)value;
            while (Math.Abs(number) >= 1000 && unit < units.Length - 1)
            {
                number /= 1000;
                unit++;
            }
            if (unit == 0)
            {
                return Math.Truncate(number).ToString(CultureInfo.InvariantCulture);
            }
            decimal scale = (decimal)Math.Pow(10, decimals);
            number = Math.Truncate(number * scale) / scale;
            return number.ToString("F" + decimals, CultureInfo.InvariantCulture) + units[unit];
        }

        /// <summary>
        /// The number padded with zeros to width digits, the padding in the dim colour and the
        /// number in the bright one (NGUI colour tags): ("25", 4, d, b) to d + "00[-]" + b + "25[-]".
        /// </summary>
        public static string ConvertToFormat(string value, int width, string dim, string bright)
        {
            string pad = value.Length < width ? new string('0', width - value.Length) : string.Empty;
            return (pad.Length > 0 ? dim + pad + "[-]" : string.Empty) + bright + value + "[-]";
        }

        /// <summary>
        /// The values joined with commas, [1, 2, 3] to "1,2,3".
        /// </summary>
        public static string ListToString(List<int> list)
        {
            return string.Join(",", list);
        }

        /// <summary>
        /// A copy of the dictionary in ascending key order.
        /// </summary>
        public static Dictionary<long, int> SortDictionary_Asc(Dictionary<long, int> dict)
        {
            return dict.OrderBy(pair => pair.Key).ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// Moves cur one step towards target each call; running turns false when it gets there.
        /// </summary>
        public static void TweenIntValue(long target, long step, ref long cur, ref bool running)
        {
            cur += step;
            if (step == 0 || (step > 0 && cur >= target) || (step < 0 && cur <= target))
            {
                cur = target;
                running = false;
            }
        }

        /// <summary>
        /// Moves a bar's fill one step a call. While rounds (levels to pass) remain, the fill wraps
        /// past 1 back to the start, counting a round down and raising levelUp; after the last
        /// round it stops at target and begin turns false.
        /// </summary>
        public static void TweenValue(float target, float step, ref float cur, ref bool begin, ref bool levelUp, ref int rounds)
        {
            cur += step;
            if (rounds > 0)
            {
                if (cur >= 1f)
                {
                    cur -= 1f;
                    rounds--;
                    levelUp = true;
                }
                return;
            }
            if (cur >= target || step <= 0f)
            {
                cur = target;
                begin = false;
            }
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
        public static void AddClick(GameObject go, Action<GameObject, object> func, object param = null)
        {
            UIEventListener.Get(go).onClick = (GameObject g) => func(g, param);
        }

        /// <summary>
        /// Calls func(go, param, isPressed) when go is pressed and when it is released.
        /// </summary>
        public static void AddPress(GameObject go, Action<GameObject, object, bool> func, object param)
        {
            UIEventListener.Get(go).onPress = (GameObject g, bool isPressed) => func(g, param, isPressed);
        }

        public static void EnableButton(UIButton button)
        {
            button.isEnabled = true;
        }

        public static void DisableButton(UIButton button)
        {
            button.isEnabled = false;
        }

        /// <summary>
        /// An instance of prefab under parent, with the parent's layer and a zeroed local
        /// transform.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            GameObject go = UnityEngine.Object.Instantiate<GameObject>(prefab, parent.transform);
            go.name = prefab.name;
            go.layer = parent.layer;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            return go;
        }

        public static T GetOrAddComponet<T>(GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            return component != null ? component : go.AddComponent<T>();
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
