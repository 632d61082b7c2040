/*
 * Runs the startup resource check as a chain of states. SetStatus starts the work for each
 * EnterGameStatus, and that step's coroutine or load callback calls SetStatus with the next state:
 * extract packaged files into the data directory, load the local and then the server
 * section.version manifests, compare the app code, download changed files, and enter the game. The
 * local manifest (mCurVersionInfo) and the server manifest (mServerVersionInfo) are shared by
 * every later step and by on-demand downloads, and the local one is written back to disk whenever
 * an entry changes. Downloads requested at run time from C# or Lua are kept in m_DownloadingWWWs
 * and polled every frame in Update, while thin wrappers load configs, prefabs, textures and
 * controllers through AssetBundleManager.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using AssetBundles;

namespace LuaFramework.Manager
{
    /// <summary>
    /// Awake stores this object in the static Instance, so other code that goes through Instance
    /// must not run before this component has woken.
    /// </summary>
    public class ResourceManager:AppView
    {
        /// <summary>
        /// Startup states in the order SetStatus advances through them. START moves on to EXTRACT
        /// at once, and COMPARE_APP_CODE leaves the chain stopped when the installed app is below
        /// the server's minimum code.
        /// </summary>
        public enum EnterGameStatus
        {
            START,
            EXTRACT,
            LOAD_LOCAL_VERSION,
            LOAD_SERVER_VERSION,
            COMPARE_APP_CODE,
            DOWNLOAD_UPDATE,
            FINISH,
        }

        /// <summary>
        /// One run-time download. mAbName is the key FindLoadWWW matches on, mWWW is polled by
        /// Update, and both the C# and the Lua callbacks are invoked there on progress, on
        /// completion (with 1), or on error.
        /// </summary>
        public class LoadWWW
        {
            public string mAbName;
            public WWW mWWW;
            public Action<float> mProgressDel = null;
            public Action mErrorDel = null;

            public LuaFunction mLuaProgressDel = null;
            public LuaFunction mLuaErrorDel = null;
        };


        /// <summary>
        /// Relative bundle names that CheckUpdate decides to fetch. StartDownload walks this list
        /// in order, and its count is the denominator of the download progress.
        /// </summary>
        private List<string> needDownFiles = new List<string>(); //待下载列表
        /// <summary>
        /// Names the download thread has reported as finished. StartDownload waits for each entry
        /// to appear here, and CheckUpdate clears both lists before it fills them.
        /// </summary>
        private List<string> alreadyDownloadFiles = new List<string>();    //已下载列表

        public static ResourceManager Instance = null;

        /// <summary>
        /// Local manifest read from the data directory. It is changed in memory and rewritten to
        /// section.version whenever an entry is updated.
        /// </summary>
        private MyVersionInfo mCurVersionInfo;
        /// <summary>
        /// Server manifest. It stays null until LoadServerVersion succeeds, which is what
        /// CheckSectionResDownload and IsServerVersionExist test.
        /// </summary>
        private MyVersionInfo mServerVersionInfo;
        /// <summary>
        /// Count of consecutive failed server-manifest requests. It is reset to zero on success.
        /// </summary>
        private int downloadServerVersionErrorTime = 0;

        Dictionary<string, LuaFunction> buttons = new Dictionary<string, LuaFunction>();
        /// <summary>
        /// Last state passed to SetStatus.
        /// </summary>
        EnterGameStatus mCurStatus;

        //存放正在下载的Table
        private List<LoadWWW> m_DownloadingWWWs = new List<LoadWWW>();


        /// <summary>
        /// Local manifest, null until extraction or loadLocalVersion has read it.
        /// </summary>
        public MyVersionInfo VersionInfo
        {
            get
            {
                return mCurVersionInfo;
            }
        }

        //顺序请求资源
        private void SetStatus(EnterGameStatus status)
        {
            // Each case starts one step. Most steps finish asynchronously and call SetStatus again
            // from a callback or coroutine, so only START, and CheckUpdate when nothing needs
            // downloading, advance within the same call.
            mCurStatus = status;
            switch (mCurStatus)
            {
                case EnterGameStatus.START:
                    // START shows the enter-game update view before extraction begins.
                    AppFacade.Instance.SendMessageCommand(ConstEvent.UpdateShow, UpdateView.ShowType.EnterGame);
                    SetStatus(EnterGameStatus.EXTRACT);
                    break;
                case EnterGameStatus.EXTRACT:
                    CheckExtractData();
                    break;
                case EnterGameStatus.LOAD_LOCAL_VERSION:
                    facade.SendMessageCommand(ConstEvent.UpdateMessage, "Loading Config");
                    StartCoroutine(loadLocalVersion());
                    break;
                case EnterGameStatus.LOAD_SERVER_VERSION:
                    // Overall progress is set to 0.1 before the server manifest is read, to 0.2
                    // before files are compared, and to 1 on finish. OnThreadCompleted fills the
                    // range from 0.2 to 1.0.
                    facade.SendMessageCommand(ConstEvent.UpdateDownload, 0.1f);
                    facade.SendMessageCommand(ConstEvent.UpdateMessage, "Loading Config");
                    LoadServerVersion();
                    break;
                case EnterGameStatus.COMPARE_APP_CODE:
                    CheckAPPVersion();
                    break;
                case EnterGameStatus.DOWNLOAD_UPDATE:
                    facade.SendMessageCommand(ConstEvent.UpdateDownload, 0.2f);
                    CheckUpdate();
                    break;
                case EnterGameStatus.FINISH:
                    facade.SendMessageCommand(ConstEvent.UpdateDownload, 1f);
                    EnterGame();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            // Set as early as possible because other code reaches this manager only through
            // Instance.
            Instance = this;
        }

        public void StartCheck()
        {
            // Entry point of the whole startup chain.
            SetStatus(EnterGameStatus.START);
        }
        //检查大版本版本，也就是检查apk，和ios的商店版本
        public void CheckAPPVersion()
        {
            // When the server's MiniCode is greater than the installed version code, a Type 1
            // alert carrying the store address is shown and SetStatus is not called, so the chain
            // stops here. For example, MiniCode 12 against code 10 alerts, while 10 against 10
            // goes on to compare files.
            if (mServerVersionInfo.MiniCode > APIMgr.GetVersionCode())
            {
                NewVersionNotice data = new NewVersionNotice();
                data.Type = 1;
                data.Show = "A new version is available, download now?";
                data.Content = mServerVersionInfo.StoreAddress;
                string json = JsonUtility.ToJson(data);
                APIMgr.Alert(json);
            }
            else
            {
                SetStatus(ResourceManager.EnterGameStatus.DOWNLOAD_UPDATE);
            }
        }
        public void CheckExtractData()
        {
            // Both the data directory and its manifest must exist for the data to count as already
            // extracted. A missing manifest forces a full extraction, which first wipes the
            // directory.
            bool isExists = Directory.Exists(Util.DataPath) &&
                File.Exists(Util.DataPath + "section.version");
            if (isExists)
            {
                StartCoroutine(checkStreamingAssets());
            }
            else
            {
                //解压
                StartCoroutine(onExtractData(true));
            }
        }
       
        /// <summary>
        /// 包里的文件是否有更新，有更新就解压
        /// </summary>
        IEnumerator checkStreamingAssets()
        {
            // Reads the manifest shipped in the app content path so its ConfigVersion can be
            // compared with the extracted copy.
            string file = Util.AppContentPath() + "section.version";

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                file = "file:///" + file;
            }

            using (WWW www = new WWW(file))
            {
                yield return www;
                if (www.isDone)
                {
                    MyVersionInfo data = JsonUtility.FromJson<MyVersionInfo>(www.text);
                    string path = Util.DataPath + "section.version";
                    if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        path = "file:///" + path;
                    }

                    LoadMgr.LocalLoad(path, (LoadManager.LoadParam param) =>
                    {
                        mCurVersionInfo = JsonUtility.FromJson<MyVersionInfo>(param.jsonData);
                        Debug.Log("本地文件版本：" + mCurVersionInfo.ConfigVersion + " Assets文件版本：" + data.ConfigVersion);
                        // A higher packaged ConfigVersion triggers onExtractData(false), which
                        // re-copies the packaged files over the data directory without deleting
                        // it. For example, packaged 5 against local 4 extracts again, while 4
                        // against 5, or equal versions, go straight to loading the local version.
                        if (data.ConfigVersion > mCurVersionInfo.ConfigVersion)
                        {
                            StartCoroutine(onExtractData(false));
                        }
                        else
                        {
                            facade.SendMessageCommand(ConstEvent.UpdateExtract, 1);

                            SetStatus(EnterGameStatus.LOAD_LOCAL_VERSION);
                        }
                    });
                }
            }
        }

        IEnumerator loadLocalVersion()
        {

            // After a 0.2 second wait, the manifest on disk replaces mCurVersionInfo and the chain
            // moves on to the server version.
            yield return new WaitForSeconds(0.2f);

            string file = Util.DataPath + "section.version";
            LoadMgr.LocalLoad(file, (LoadManager.LoadParam param) =>
            {
                mCurVersionInfo = JsonUtility.FromJson<MyVersionInfo>(param.jsonData);
                SetStatus(EnterGameStatus.LOAD_SERVER_VERSION);
            });
        }

    
        /// <summary>
        /// 资源解压
        /// </summary>
        IEnumerator onExtractData(bool isDeleteDir)
        {
            // Copies the packaged manifest and every file it lists from the app content path into
            // the data directory, reporting progress from 0.3 up to 1, and then continues to
            // LOAD_LOCAL_VERSION.
            string apkResPath = Util.AppContentPath();
            string dataPath = Util.DataPath;  //数据目录

            // A full extraction deletes the whole data directory first, so any files downloaded
            // earlier are lost. A refresh keeps them and only overwrites the files the packaged
            // manifest lists.
            if (isDeleteDir) {
                if (Directory.Exists(dataPath)) {
                    Directory.Delete(dataPath, true);
                }
                Directory.CreateDirectory(dataPath); 
            }

            string infile = apkResPath + "section.version";
            string versionFile = dataPath + "section.version";
            // The old local manifest is removed so it is always replaced by the packaged one.
            if (File.Exists(versionFile))
            {
                File.Delete(versionFile);
            }

            string message = "Extracting";
            facade.SendMessageCommand(ConstEvent.UpdateMessage, message);
            facade.SendMessageCommand(ConstEvent.UpdateExtract, 0.3f);

            //Android文件直接从Streaming中读取。PC直接拷贝
            if (Application.platform == RuntimePlatform.Android)
            {
                WWW www = new WWW(infile);
                yield return www;
                if (www.isDone)
                {
                    File.WriteAllBytes(versionFile, www.bytes);
                }
                yield return null;
                www.Dispose();
            }
            else 
            {
                File.Copy(infile, versionFile, true);
            }
            yield return new WaitForEndOfFrame();
            // The freshly copied manifest becomes the local manifest, and its list decides which
            // packaged files are copied.
            mCurVersionInfo = JsonUtility.FromJson<MyVersionInfo>(File.ReadAllText(versionFile));
            for (int i = 0; i < mCurVersionInfo.mList.Count; i++) {
                MyVersionItem item = mCurVersionInfo.mList[i];

                infile =  apkResPath + item.mName;
                string outfile = dataPath + item.mName;
                string dir = Path.GetDirectoryName(outfile);
                // Bundle names can contain subfolders, so each target folder is created before the
                // file is written.
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                if (Application.platform == RuntimePlatform.Android)
                {
                    WWW www = new WWW(infile);
                    yield return www;
                    string error = www.error;
                    // A listed file that cannot be read from the package is skipped and extraction
                    // continues. The File.Exists check on other platforms does the same.
                    if (!string.IsNullOrEmpty(error))
                    {
                        www.Dispose();
                        continue;
                    }
                    if (www.isDone)
                    {
                        if (File.Exists(outfile)) { File.Delete(outfile); }
                        File.WriteAllBytes(outfile, www.bytes);
                    }
                    yield return null;
                    www.Dispose();
                }
                else
                {
                    if (!File.Exists(infile))
                    { continue; }
                    if (File.Exists(outfile))
                    {
                        File.Delete(outfile);
                    }
                    File.Copy(infile, outfile, true);
                }
                message = "Extracting:" + (i + 1) + "/" + mCurVersionInfo.mList.Count;

                facade.SendMessageCommand(ConstEvent.UpdateMessage, message);
                // Progress runs from 0.3 to just under 0.8 across the list. With 10 items, the
                // fourth item (index 3) reports 0.3 + 0.5*3/10 = 0.45 and the last reports 0.75,
                // and 1 is sent after the loop.
                facade.SendMessageCommand(ConstEvent.UpdateExtract, 0.3f + 0.5f * mCurVersionInfo.mList.IndexOf(item) / mCurVersionInfo.mList.Count);
                yield return new WaitForEndOfFrame();
            }

            facade.SendMessageCommand(ConstEvent.UpdateExtract, 1);
            yield return null;
            // The manifest is read again from disk in loadLocalVersion before the server is
            // contacted.
            SetStatus(EnterGameStatus.LOAD_LOCAL_VERSION);
        }
        /// <summary>
        /// 进入游戏
        /// </summary>
        void EnterGame()
        {
            // Hands control to the game manager once resources are ready.
            GameMgr.OnResourceInited();
        }

        //加载服务器版本信息
        void LoadServerVersion()
        {
            // The URL is AppConst.UrlVersion followed by the platform name and /section.version.
            string url = AppConst.UrlVersion + AssetBundles.Utility.GetPlatformName() + "/section.version";
            LoadMgr.Load(url,
                delegate (LoadManager.LoadParam param)
                {
                    // On success the failure count is reset and the parsed server manifest moves
                    // the chain to the app-code check.
                    downloadServerVersionErrorTime = 0;

                    mServerVersionInfo = JsonUtility.FromJson<MyVersionInfo>(param.jsonData);
                    Debug.Log("服务器文件版本：" + mServerVersionInfo.ConfigVersion);

                    SetStatus(EnterGameStatus.COMPARE_APP_CODE);
                },
                null,
                LoadManager.LoadType.JSON,
                2,
                delegate (LoadManager.LoadRequest request)
                {
                    // Each failure retries at once by calling LoadServerVersion again, and the
                    // counter goes 0, 1, … up to 5 across the retries. The first request and five
                    // retries can fail, and the sixth failure shows a Type 2 alert and leaves the
                    // chain stopped.
                    if (downloadServerVersionErrorTime >= 5)
                    {
                        NewVersionNotice data = new NewVersionNotice();
                        data.Type = 2;
                        data.Show = "Can not connect to the server, please try it later.";
                        data.Content = string.Empty;
                        string json = JsonUtility.ToJson(data);
                        APIMgr.Alert(json);
                    }
                    else
                    {
                        Debug.Log(string.Format("第{0}次从服务器获取Version文件失败，开始下一次获取...", downloadServerVersionErrorTime));
                        downloadServerVersionErrorTime++;
                        LoadServerVersion();
                    }
                }
            );
        }

        //是否可以进行更新
        void CheckUpdate()
        {
            // Compares every local entry with its server counterpart by MD5 and dependency list,
            // then adds server entries that are missing locally. Files to fetch go into
            // needDownFiles, and manifest-only changes set isUpdateInfo so the local manifest is
            // saved once after both loops.
            needDownFiles.Clear();
            alreadyDownloadFiles.Clear();
            bool isUpdateInfo = false;
            MyVersionItem serverItem;
            foreach(MyVersionItem localItem in mCurVersionInfo.mList)
            {
                serverItem = mServerVersionInfo.FindItem(localItem.mName);
                // Entries the server no longer lists are left unchanged and are not downloaded.
                if (serverItem == null)
                    continue;
                if (!serverItem.mMd5.Equals(localItem.mMd5))
                {
                    // A changed scene bundle is queued now only if a copy already exists in the
                    // data directory. Otherwise only the local entry takes the server MD5 and
                    // dependencies, and no file is fetched for it here.
                    if (localItem.mName.Contains("pkg_scene_"))
                    {
                        //场景资源，进入游戏前可以先不下载
                        string sectionFile = Util.DataPath + localItem.mName;
                        if (File.Exists(sectionFile))
                        {
                            needDownFiles.Add(localItem.mName);
                            continue;
                        }
                        else {
                            localItem.mMd5 = serverItem.mMd5;
                            localItem.mDep = serverItem.mDep;
                            isUpdateInfo = true;
                            continue;
                        }
                    }
                    else {
                        needDownFiles.Add(localItem.mName);
                        continue;
                    }
                }
                else { 
                    // With matching MD5s, the dependencies are compared element by element. Any
                    // difference in length or content copies the server list into the local entry
                    // without downloading anything.
                    if(serverItem.mDep.Length == localItem.mDep.Length)
                    {
                        for (int i = 0; i < serverItem.mDep.Length; i++)
                        {
                            if (!serverItem.mDep[i].Equals(localItem.mDep[i]))
                            {
                                localItem.mDep = serverItem.mDep;
                                isUpdateInfo = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        localItem.mDep = serverItem.mDep;
                        isUpdateInfo = true;
                    }
                }
            }
            foreach (MyVersionItem serverI in mServerVersionInfo.mList)
            {
                // A new server entry is queued only when its name resolves inside the data
                // directory. The local entry starts with an empty MD5, which SaveLocalVersion
                // replaces with the server MD5 once that file's download completes.
                if (mCurVersionInfo.FindItem(serverI.mName) == null && IsInDataPath(serverI.mName))
                {
                    needDownFiles.Add(serverI.mName);
                    //下载完成后SaveLocalVersion才记下服务器的MD5
                    MyVersionItem newItem = new MyVersionItem();
                    newItem.mName = serverI.mName;
                    newItem.mMd5 = string.Empty;
                    mCurVersionInfo.mList.Add(newItem);
                    isUpdateInfo = true;
                }
            }
            //没有需要下载的更新，检测本地的版本是否需要一致
            if (isUpdateInfo)
            {
                string jsonStr = JsonUtility.ToJson(mCurVersionInfo);
                File.WriteAllText(Util.DataPath + "section.version", jsonStr);
            }

            // With nothing to fetch, the chain goes straight to FINISH in this same call.
            if (needDownFiles.Count > 0)
                StartCoroutine(StartDownload());
            else
                SetStatus(EnterGameStatus.FINISH);
        }

        IEnumerator StartDownload()
        {
            // Downloads run one at a time. Each file is handed to the download thread, and the
            // coroutine yields every frame until OnThreadCompleted records that name in
            // alreadyDownloadFiles.
            for (int i = 0; i < needDownFiles.Count; i++)
            {
                string localfile = Util.DataPath + needDownFiles[i];
                string path = Path.GetDirectoryName(localfile);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // The URL is AppConst.UrlRes plus the platform name and the relative bundle name,
                // and the destination is the same name under the data directory.
                string fileUrl = AppConst.UrlRes + Utility.GetPlatformName() + "/" + needDownFiles[i];
                string zipLocalFile = Util.DataPath + needDownFiles[i];
                BeginDownload(fileUrl, zipLocalFile);

                facade.SendMessageCommand(ConstEvent.UpdateMessage, "Updating:" + (i + 1) + "/" + needDownFiles.Count);
                while (!IsDownOK(needDownFiles[i]))
                {
                    yield return null;
                }
            }
            SetStatus(EnterGameStatus.FINISH);
        }
        bool IsDownOK(string file)
        {
            // Linear search of the names the thread has reported as finished.
            return alreadyDownloadFiles.Contains(file);
        }

        /// <summary>
        /// Returns true only when the data path plus name resolves under the data directory root.
        /// The root is made absolute and given a trailing separator, so a name such as ../x that
        /// climbs out, or a sibling folder sharing the root's prefix, fails the ordinal StartsWith.
        /// An empty name, or any exception from resolving the path, gives false.
        /// </summary>
        private static bool IsInDataPath(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            try
            {
                string basePath = string.IsNullOrEmpty(Util.DataPath) ? "." : Util.DataPath;
                string root = Path.GetFullPath(basePath);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(Util.DataPath + name);
                return full.StartsWith(root, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        void BeginDownload(string url, string file)
        {     //线程下载
            // The event carries the URL and the destination file. ThreadMgr is given
            // OnThreadCompleted as the callback for this event.
            object[] param = new object[2] { url, file };
            ThreadEvent ev = new ThreadEvent();
            ev.Key = ConstEvent.UpdateDownload;
            ev.evParams.AddRange(param);
            ThreadMgr.AddEvent(ev, OnThreadCompleted);   //线程下载
        }
        /// <summary>
        /// 线程完成
        /// </summary>
        /// <param name="data"></param>
        void OnThreadCompleted(NotiData data)
        {
            switch (data.evName)
            {
                case ConstEvent.UpdateDownload:
                    // The event parameter is treated as the full local path, and removing the data
                    // directory prefix gives back the relative name that StartDownload is waiting
                    // for.
                    string file = data.evParam.ToString().Substring(Util.DataPath.Length);
                    alreadyDownloadFiles.Add(file);
                    // Completed downloads map onto the range from 0.2 to 1.0. With 4 files, the
                    // second completion reports 0.2 + 0.8*2/4 = 0.6.
                    facade.SendMessageCommand(ConstEvent.UpdateDownload, 0.2f+0.8f * alreadyDownloadFiles.Count / needDownFiles.Count);
                    SaveLocalVersion(file);
                    break;
            }
        }
        private void SaveLocalVersion(string fileName)
        {
            // Copies the server MD5 and dependencies into the local entry, sets the local
            // ConfigVersion to the server's, and writes the whole manifest to disk, so each
            // finished file is recorded at once. Nothing happens when either manifest lacks the
            // name.
            MyVersionItem localItem = mCurVersionInfo.FindItem(fileName);
            MyVersionItem serverItem = mServerVersionInfo.FindItem(fileName);
            if(localItem != null && serverItem != null)
            {
                mCurVersionInfo.ConfigVersion = mServerVersionInfo.ConfigVersion;
                localItem.mMd5 = serverItem.mMd5;
                localItem.mDep = serverItem.mDep;
                string json = JsonUtility.ToJson(mCurVersionInfo);
                File.WriteAllText(Util.DataPath + "section.version", json);
                Debug.Log("本地保存完毕:" + localItem.mName);
            }
        }
        void OnDestroy()
        {
        }


        /// <summary>
        /// 是否需要检查场景资源更新
        /// </summary>
        public bool CheckSectionResDownload(string assetBundleName)
        {
            // Returns true only for a pkg_scene_ bundle listed in both manifests with differing
            // MD5s, once the server manifest has loaded.
            if (!assetBundleName.StartsWith("pkg_scene_"))
            { //不是场景的资源包，直接返回false;
                return false;
            }

            if(mServerVersionInfo == null)
            {   //还没有成功获取服务器资源版本信息，直接返回false
                return false;
            }

            MyVersionItem serverItem = mServerVersionInfo.FindItem(assetBundleName);
            MyVersionItem localItem = mCurVersionInfo.FindItem(assetBundleName);
            if (localItem == null || serverItem == null)
            {
                return false;
            }

            // CheckUpdate copies the server MD5 into scene entries that have no local file, so
            // this returns false for them. Whether the file itself exists must be asked through
            // IsSectionResExist.
            if (localItem.mMd5.Equals(serverItem.mMd5))
            {  //MD5一样，不需要更新
                return false;
            }

            return true;
        }

        /// <summary>
        /// 服务器信息是否已经加载成功
        /// </summary>
        /// <returns></returns>
        public bool IsServerVersionExist()
        {
            // True once LoadServerVersion has parsed the server manifest.
            if(mServerVersionInfo != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 场景资源是否已经存在
        /// </summary>
        public bool IsSectionResExist(string assetBundleName)
        {
            // Checks only the file under the data path, without consulting either manifest.
            return File.Exists(Util.DataPath + assetBundleName);
        }

		//从服务器上下载文件
        public void DownloadServerRes(string resName, Action<float> progressDel, Action errorDel)
        {
            // A request for a name that is already downloading only replaces its C# callbacks, so
            // an earlier caller stops getting progress. Otherwise a new WWW is started from
            // AppConst.UrlRes plus the platform name, and Update polls it.
            LoadWWW mLoadWWW = FindLoadWWW(resName);
            if (mLoadWWW != null)
            {
                mLoadWWW.mProgressDel = progressDel;
                mLoadWWW.mErrorDel = errorDel;
                return;
            }

            mLoadWWW = new LoadWWW();
            mLoadWWW.mAbName = resName;
            mLoadWWW.mProgressDel = progressDel;
            mLoadWWW.mErrorDel = errorDel;
            string uri = AppConst.UrlRes + Utility.GetPlatformName() + "/" + resName;

            mLoadWWW.mWWW = new WWW(uri);
            m_DownloadingWWWs.Add(mLoadWWW);
        }


        //从服务器上下载文件,Lua专用
        public void DownLoadServerResLua(string resName, LuaFunction progressDel, LuaFunction errorDel)
        {
            // Lua counterpart of DownloadServerRes. Both share m_DownloadingWWWs keyed by name, so
            // a C# request and a Lua request for the same bundle share one WWW, and each sets only
            // its own pair of callbacks.
            LoadWWW mLoadWWW = FindLoadWWW(resName);
            if (mLoadWWW != null)
            {
                mLoadWWW.mLuaProgressDel = progressDel;
                mLoadWWW.mLuaErrorDel = errorDel;
                return;
            }

            mLoadWWW = new LoadWWW();
            mLoadWWW.mAbName = resName;
            mLoadWWW.mLuaProgressDel = progressDel;
            mLoadWWW.mLuaErrorDel = errorDel;
            string uri = AppConst.UrlRes + Utility.GetPlatformName() + "/" + resName;

            mLoadWWW.mWWW = new WWW(uri);
            m_DownloadingWWWs.Add(mLoadWWW);
        }

        public LoadWWW FindLoadWWW(string abName)
        {
            // Exact name match that returns the first hit. The download methods never add a second
            // entry for the same name.
            foreach (var item in m_DownloadingWWWs)
            {
                if (item.mAbName.Equals(abName))
                {
                    return item;
                }
            }
            return null;
        }

        public bool IsLoadWWW(string abName)
        {
            // True while a run-time download for the name is still in progress.
            if(FindLoadWWW(abName) != null)
            {
                return true;
            }
            return false;
        }

        // Update is called once per frame
        private void Update()
        {
            LoadWWW mLoadWWW = null;
            // Iterates backwards so that removing the current entry does not skip the next one.
            for (int i = m_DownloadingWWWs.Count - 1; i >= 0; i--)
            {
                mLoadWWW = m_DownloadingWWWs[i];
                // A WWW error, or a finished download whose name would resolve outside the data
                // directory, disposes the request, removes it and calls the error callbacks
                // without writing a file.
                if(mLoadWWW.mWWW.error != null || (mLoadWWW.mWWW.isDone && !IsInDataPath(mLoadWWW.mAbName)))
                {
                    mLoadWWW.mWWW.Dispose();
                    m_DownloadingWWWs.Remove(mLoadWWW);
                    if(mLoadWWW.mErrorDel != null)
                    {
                        mLoadWWW.mErrorDel();
                    }
                    if(mLoadWWW.mLuaErrorDel != null)
                    {
                        mLoadWWW.mLuaErrorDel.Call();
                    }
                    continue;
                }
                if(mLoadWWW.mWWW.isDone)
                {
                    // File.Create overwrites any existing file. The manifest entry is updated only
                    // when both manifests are loaded, because SaveLocalVersion reads both.
                    using (FileStream fs = File.Create(Util.DataPath + mLoadWWW.mAbName))
                    {
                        fs.Write(mLoadWWW.mWWW.bytes, 0, mLoadWWW.mWWW.bytes.Length);
                    }
                    if (mCurVersionInfo != null && mServerVersionInfo != null)
                    {
                        SaveLocalVersion(mLoadWWW.mAbName);
                    }
                    mLoadWWW.mWWW.Dispose();
                    m_DownloadingWWWs.Remove(mLoadWWW);

                    if(mLoadWWW.mProgressDel != null)
                    {
                        // Completion is reported as progress 1 to the C# and Lua callbacks after
                        // the entry has been removed from the list.
                        mLoadWWW.mProgressDel(1);
                    }
                    if(mLoadWWW.mLuaProgressDel != null)
                    {
                        // The Lua call goes through BeginPCall, Push, PCall and EndPCall so the
                        // progress value is passed as an argument.
                        mLoadWWW.mLuaProgressDel.BeginPCall();
                        mLoadWWW.mLuaProgressDel.Push(1d);
                        mLoadWWW.mLuaProgressDel.PCall();
                        mLoadWWW.mLuaProgressDel.EndPCall();
                    }
                    continue;
                }
                //检测进度
                if (mLoadWWW.mProgressDel != null)
                {
                    // Still downloading: the current WWW progress, from 0 to 1, is reported every
                    // frame.
                    mLoadWWW.mProgressDel(mLoadWWW.mWWW.progress);
                }
                if(mLoadWWW.mLuaProgressDel != null)
                {
                    mLoadWWW.mLuaProgressDel.BeginPCall();
                    mLoadWWW.mLuaProgressDel.Push(mLoadWWW.mWWW.progress);
                    mLoadWWW.mLuaProgressDel.PCall();
                    mLoadWWW.mLuaProgressDel.EndPCall();
                }
            }
        }

        #region 资源管理
        public string LoadConfig(string abName, string configName)
        {
            // Returns the config text from the bundle, or an empty string when the asset is not
            // found.
            TextAsset config = AssetBundleManager.Instance.LoadAssetSync<TextAsset>(abName, configName, typeof(TextAsset));
            if (config != null)
            {
                return config.text;
            }
            else
            {
                return string.Empty;
            }
        }

        //加载场景资源
        public string LoadSectionConfig(string abName, string configName)
        {
            // Same lookup and empty-string fallback as LoadConfig.
            TextAsset config = AssetBundleManager.Instance.LoadAssetSync<TextAsset>(abName, configName, typeof(TextAsset));
            if (config != null)
            {
                return config.text;
            }
            else
            {
                return string.Empty;
            }
        }

        public void LoadPrefabAsync(string assetBundleName, string assetName, LuaFunction func)
        {
            StartCoroutine(LoadPrefabObject(assetBundleName, assetName, func));
        }


        public void LoadPrefabAsync(string assetBundleName, string assetName, LuaFunction func, int id)
        {
            StartCoroutine(LoadPrefabObject(assetBundleName, assetName, func, id));
        }

        //这里加载物体的Prefab资源
        public IEnumerator LoadPrefabObject(string assetBundleName, string assetName, LuaFunction func, int id = -1)
        {
            // A null request ends the coroutine without calling func. Otherwise the loaded prefab
            // is instantiated with its local position, rotation and scale reset.
            AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));
            if (request == null) yield break;
            yield return StartCoroutine(request);
            var obj = GameObject.Instantiate(request.GetAsset<GameObject>());
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            //做必要的处理，防止Prefab身上默认流失为false，这样在回调执行之后，之后会在执行的时候被弄成true
            obj.SetActive(true);

            if (func != null)
            {
                // id defaults to -1, so the one-argument Lua call is used unless a positive id was
                // passed. An id of 0 also gets the one-argument form.
                if (id > 0)
                {
                    func.Call(id,obj);
                }
                else
                {
                    func.Call(obj);
                }
            }
        }

        public void ShowLoadUINormal()
        {
            // Switches the update view back to its normal display.
            AppFacade.Instance.SendMessageCommand(ConstEvent.UpdateShow, UpdateView.ShowType.Normal);
        }

        public void UpdateLoadProgress(float value)
        {
            // Forwards a loading percentage to the update view.
            AppFacade.Instance.SendMessageCommand(ConstEvent.UpdateLoadPercent, value);
        }

        public Shader FindShaderWithName(string name)
        {
            // Looks up a shader by name through Shader.Find.
            return Shader.Find(name);
        }

        public Texture2D LoadAssetTex(string abName, string assetName)
        {
            // A null bundle or asset name returns null without asking AssetBundleManager. The same
            // guard is used in the next two loaders.
            if (assetName == null || abName == null)
            {
                return null;
            }
            return AssetBundleManager.Instance.LoadAssetSync<Texture2D>(abName, assetName, typeof(Texture2D));
        }

        public RuntimeAnimatorController LoadAssetRunAnimator(string abName, string assetName)
        {
            if (assetName == null || abName == null)
            {
                return null;
            }
            return AssetBundleManager.Instance.LoadAssetSync<RuntimeAnimatorController>(abName, assetName, typeof(RuntimeAnimatorController));
        }

        public GameObject LoadAssetObj(string abName, string assetName)
        {
            if (assetName == null || abName == null)
            {
                return null;
            }
            return AssetBundleManager.Instance.LoadAssetSync<GameObject>(abName,assetName,typeof(GameObject));
        }


        public void PreloadAbList(string str, LuaFunction finishDel)
        {
            // The comma-separated list is passed to LuaLoadAB unchanged. Names are not trimmed, so
            // a space after a comma stays part of the name, and an empty string yields one empty
            // name.
            string[] arr = str.Split(',');
            List<string> list = new List<string>();
            for (int i = 0; i < arr.Length; i++)
            {
                list.Add(arr[i]);
            }
            AssetBundleManager.Instance.LuaLoadAB(list, finishDel);
        }

        public void UnloadAbList(string str)
        {
            // Each comma-separated name is unloaded in turn, with no trimming.
            string[] arr = str.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                AssetBundleManager.Instance.UnloadAssetBundle(arr[i]);
            }
        }
        #endregion



        #region 文件管理

        public string LoadOldData()
        {
            // Returns the UTF-8 text of the player data file, or null when the file is missing or
            // empty.
            if(File.Exists(Util.PlayerDataPath))
            {
                string data = File.ReadAllText(Util.PlayerDataPath, System.Text.Encoding.UTF8);
                if(!string.IsNullOrEmpty(data))
                {
                    return data;
                }
            }
            return null;
        }

        #endregion
    }
}
