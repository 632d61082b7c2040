/*
 * Plays looping background music on one shared AudioSource and sound effects on per-name child
 * AudioSources, gating each kind by an integer setting read through Util. Background and effect
 * clips both go through LoadAudioClip, which caches each loaded clip by its path in a Hashtable.
 * Each effect name gets at most one pooled child source, created on first use and reused
 * afterwards. The shared background source is created in Start, so the background methods rely on
 * Start having run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using AssetBundles;

namespace LuaFramework.Manager
{
    /// <summary>
    /// 管理场景中的全局背景音
    /// </summary>
    public class MusicManager : AppView
    {
        /// <summary>
        /// The single looping background source, found or added in Start.
        /// </summary>
        private AudioSource audio;
        /// <summary>
        /// Clip cache keyed by asset path; the Hashtable indexer yields null for a missing key,
        /// which Get and Add rely on.
        /// </summary>
        private Hashtable sounds = new Hashtable();
        /// <summary>
        /// Pool of effect sources, searched linearly by name.
        /// </summary>
        private List<MySoundObj> mSoundObjList = new List<MySoundObj>();

        public class MySoundObj
        {
            public string mSoundName;
            public AudioSource mAudioSource;
        }

        private MusicManager()
        {
        }

        private static MusicManager _instance = null;

        public static MusicManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // A component lives on a GameObject; Start runs here too so the music source
                    // is there before the first frame.
                    _instance = new GameObject("MusicManager").AddComponent<MusicManager>();
                    _instance.Start();
                }
                return _instance;
            }
        }
        
        /// <summary>
        /// Keeps the most recently awoken component as the singleton and destroys the previous
        /// component (not its GameObject).
        /// </summary>
        private void Awake()
        {
            if (_instance != null)
            {
                Destroy(_instance);
            }
            _instance = this;
        }

        void Start()
        {
            audio = GetComponent<AudioSource>();
            if (audio == null) audio = gameObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// 添加一个音乐剪辑
        /// </summary>
        void Add(string key, AudioClip value)
        {
			// Duplicates are ignored, and null clips are never cached, so a failed load is retried
			// on the next request.
			if ( sounds[key] != null || value == null )
                return;
            sounds.Add(key, value);
        }

        /// <summary>
        /// 通过名称获取音乐剪辑
        /// </summary>
        AudioClip Get(string key)
        {
			if (sounds[key] == null)
				return null;
            return sounds[key] as AudioClip;
        }

        /// <summary>
        /// 通过名称获取音乐剪辑
        /// </summary>
        AudioClip LoadAudioClip(string path)
        {
            // Cache miss falls back to a synchronous bundle load, then caches the result under the
            // same path.
            var clip = Get(path);
            if (clip == null)
            {
                clip = AssetBundleManager.Instance.LoadAssetSync<AudioClip>(path, typeof(AudioClip));
                Add(path, clip);
            }

            return clip;
        }


        bool CanPlayBackSound()
        {
            // Only a stored value of exactly 1 enables music; any other value disables it.
            int temp = Util.GetInt("musiceffect");

            return temp == 1;
        }

        /// <summary>
        /// 播放背景音效
        /// </summary>
        /// <param name="name">音效名称</param>
        /// <param name="canPlay">是否可以播放背景音效</param>
        /// <param name="volume">音量</param>
        public void PlayBacksound(string name, bool canPlay, float volume)
        {
            // Same-track check is a substring test: name "audio/bgm_main" matches a playing clip
            // named "bgm_main", so the track keeps playing without a restart or volume change.
            if (audio.clip != null && name.IndexOf(audio.clip.name) > -1)
            {
                if (canPlay == false)
                {
                    audio.Stop();
                    audio.clip = null;
                }

                return;
            }

            // Both the caller's flag and the stored setting must allow playback; otherwise the
            // source is stopped and cleared so the next call reloads.
            if (canPlay && CanPlayBackSound())
            {
                audio.volume = volume;
                audio.loop = true;
                audio.clip = LoadAudioClip(name);
                audio.Play();
            }
            else
            {
                audio.Stop();
                audio.clip = null;
            }

        }

        /// <summary>
        /// Same as the overload above, but leaves the source's volume unchanged.
        /// </summary>
        public void PlayBacksound(string name, bool canPlay)
        {
            if (audio.clip != null && name.IndexOf(audio.clip.name) > -1)
            {
                if (canPlay == false)
                {
                    audio.Stop();
                    audio.clip = null;
                }

                return;
            }

            if (canPlay && CanPlayBackSound())
            {
                audio.loop = true;
                audio.clip = LoadAudioClip(name);
                audio.Play();
            }
            else
            {
                audio.Stop();
                audio.clip = null;
            }
        }

        bool CanPlaySoundEffect()
        {
            int temp = Util.GetInt("soundeffect");

            return temp == 1;
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        private void PlayClipAtPoint(string name, float volume = 1.0f)
        {
            if (!CanPlaySoundEffect())
                return;

            AudioClip clip = MusicMgr.LoadAudioClip(name);

            // The named source is stopped first, so replaying an effect cuts off its previous
            // instance instead of overlapping.
            MySoundObj mySoundObj = FindIdleSoundObj(name);
            if (mySoundObj == null)
                return;

            mySoundObj.mAudioSource.PlayOneShot(clip, volume);
        }

        /// <summary>
        /// Returns the pooled source for this name, stopping it if busy, or creates one the first
        /// time the name is seen.
        /// </summary>
        private MySoundObj FindIdleSoundObj(string name)
        {
            for (int i = 0; i < mSoundObjList.Count; i++)
            {
                if (mSoundObjList[i].mSoundName.Equals(name))
                {
                    if (mSoundObjList[i].mAudioSource.isPlaying)
                    {
                        mSoundObjList[i].mAudioSource.Stop();
                    }
                    return mSoundObjList[i];
                }
            }

            // A child of the manager at its local origin; spatialBlend 1 makes it fully 3D.
            GameObject go = new GameObject(name);
            DontDestroyOnLoad(go);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
            source.spatialBlend = 1.0f;
            source.volume = 1.0f;

            MySoundObj obj = new MySoundObj();
            obj.mSoundName = name;
            obj.mAudioSource = source;
            mSoundObjList.Add(obj);

            return obj;
        }

        private IEnumerator PlayClipEndDestroy(AudioClip audioclip, GameObject soundobj)
        {
            if (soundobj == null || audioclip == null)
                yield break;
            // Waits the clip length times the time scale, clamped to at least 0.01: a 2 s clip at
            // timeScale 0.5 waits 1 s.
            yield return new WaitForSeconds(audioclip.length * (Time.timeScale >= 0.01f ? Time.timeScale : 0.01f));
            Destroy(soundobj);
        }

        /// <summary>
        /// 关闭音效
        /// </summary>
        public void CloseSoundEffect()
        {
            Util.SetInt("soundeffect", 0);
        }

        /// <summary>
        /// 开启音效
        /// </summary>
        public void OpenSoundEffect()
        {
            Util.SetInt("soundeffect", 1);
        }

        /// <summary>
        /// 关闭背景音效
        /// </summary>
        public void CloseBackSound()
        {
            Util.SetInt("musiceffect", 0);
        }

        /// <summary>
        /// 开启背景音效
        /// </summary>
        public void OpenBackSound()
        {
            Util.SetInt("musiceffect", 1);
        }


        /// <summary>
        /// 播放游戏音效
        /// </summary>
        public void PlaySoundEffect(string file)
        {
            PlayClipAtPoint(file, 1.0f);
        }

        /// <summary>
        /// 播放游戏音效
        /// </summary>
        public void PlaySoundEffect(string file, float volume)
        {
            PlayClipAtPoint(file, volume);
        }

        /// <summary>
        /// 停止播放音效
        /// </summary>
        public void StopSoundEffect(string file, bool isAll = false)
        {
            foreach (var mSoundObj in mSoundObjList)
            {
                if(mSoundObj.mSoundName.Equals(file))
                {
                    mSoundObj.mAudioSource.Stop();
                    // Without isAll only the first source with this name is stopped.
                    if(!isAll)
                        break;
                }
            }
        }

        /// <summary>
        /// 播放游戏音效
        /// </summary>
        public void PlaySoundEffectLoop(string file, float volume)
        {
            if (!CanPlaySoundEffect())
                return;

            AudioClip clip = MusicMgr.LoadAudioClip(file);

            MySoundObj mySoundObj = FindIdleSoundObj(file);
            if (mySoundObj == null)
                return;

            // Loop, volume and clip stay set on the pooled source until StopSoundEffectLoop clears
            // the clip.
            mySoundObj.mAudioSource.loop = true;
            mySoundObj.mAudioSource.volume = volume;
            mySoundObj.mAudioSource.clip = clip;
            mySoundObj.mAudioSource.Play();
        }

        /// <summary>
        /// 停止播放循环音效
        /// </summary>
        public void StopSoundEffectLoop(string file)
        {
            foreach(var mSoundObj in mSoundObjList)
            {
                if (mSoundObj.mSoundName.Equals(file))
                {
                    mSoundObj.mAudioSource.Stop();
                    // Clearing the clip keeps a later Play from resuming it; loop stays true.
                    mSoundObj.mAudioSource.clip = null;
                }
            }
        }
    }
}
