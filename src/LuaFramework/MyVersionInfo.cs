using System;
using System.Collections.Generic;

namespace LuaFramework
{
    /// <summary>
    /// The section.version file: the config version, the lowest app version code the resources
    /// need, the store address, and one entry per bundle.
    /// </summary>
    [Serializable]
    public class MyVersionInfo
    {
        public int ConfigVersion;
        public int MiniCode;
        public string StoreAddress;
        public List<MyVersionItem> mList = new List<MyVersionItem>();

        public MyVersionItem FindItem(string name)
        {
            return mList.Find(item => item.mName == name);
        }
    }

    /// <summary>
    /// One bundle: its file name, the md5 of its content and the bundles it depends on.
    /// </summary>
    [Serializable]
    public class MyVersionItem
    {
        public string mName;
        public string mMd5;
        public string[] mDep = new string[0];
    }
}
