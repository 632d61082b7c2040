/*
 * Drives one lobby cell for a gate. Clicking the machine either downloads the gate's asset bundle
 * or passes the gate index to the click callback. UpdateState chooses the overlay: a lock, a
 * need-download prompt, or nothing. The download progress and error callbacks run UpdateState
 * again, so the overlay follows the bundle's state.
 */
using System;
using System.Collections.Generic;
using LuaFramework.Manager;
using LuaFramework;
using UnityEngine;

// 每个cell的处理
public class UICenterCell : OWTableViewCell
{
	public UITextureAutoLoad _machine;
	public GameObject mAllEffect;

	public GameObjAutoLoad _effectObj;

	public List<AutoLoadBase> _autoLoadList = new List<AutoLoadBase>();

	private MyGateItem _gateInfo;
	private Action<int> _clickCallback;
	[HideInInspector]
	public UIPanel mPanelTop;

	public UIMachineState mStateUI;

	void Awake()
	{
	}

	/// <summary>
	/// Init must run before RefreshUI or a click do anything, because both return early while
	/// _gateInfo is null.
	/// </summary>
	public void Init(MyGateItem info, Action<int> clickDel, UIPanel panelTop)
	{
		_gateInfo = info;
		_clickCallback = clickDel;
		mPanelTop = panelTop;

		if (_machine != null)
		{
			Util.AddClick(_machine.gameObject, OnBtnClick, null);
		}

		RefreshUI();
	}

	public void InitSliderView(int depth)
	{
		SliderView sliderView = gameObject.GetComponent<SliderView>();
		if (sliderView != null)
		{
			sliderView.Init(depth);
		}
	}

	public void RefreshUI()
	{
		if (_gateInfo == null)
		{
			return;
		}

		// 设置层级
		if (_effectObj != null)
		{
			_effectObj.SetRenderQueue(mPanelTop);
		}

		// 更新显示状态
		UpdateState();
	}

	// 更新这个关的状态与按钮
	private void UpdateState()
	{
		// 如果状态没有了，就不用找了
		if (mStateUI == null)
		{
			return;
		}

		string assetBundle = _gateInfo._baseInfo.res.assetBundle;

		// 如果正在下载，就等着吧
		if (ResourceManager.Instance.FindLoadWWW(assetBundle) != null)
		{
			return;
		}

		// 如果本地有了，就显示所有东西
		if (ResourceManager.Instance.IsSectionResExist(assetBundle))
		{
			// 如果此时打开了APP，而且有版本控制文件（即连上了服务器），而且更新了.那么此时就需要下载
			if (Util.NetAvailable && ResourceManager.Instance.IsServerVersionExist() && ResourceManager.Instance.CheckSectionResDownload(assetBundle))
			{
				Debug.Log(assetBundle + "有网，有服务器版本文件，而且有更新，那么就要下载");
				if (_gateInfo.IsLocking())
				{
					mStateUI.Show();
					mStateUI.UpdateProgress(0, true);
					mStateUI.ShowLock(_gateInfo._baseInfo.unLockLevel);
				}
				else
				{
					mStateUI.Show();
					mStateUI.UpdateProgress(0, true);
					mStateUI.ShowNeedDownload();
				}
			}
			else
			{
				// A current local bundle shows a full bar with the lock for a locked gate, and no
				// overlay for an open one.
				if (_gateInfo.IsLocking())
				{
					mStateUI.Show();
					mStateUI.UpdateProgress(1, false);
					mStateUI.ShowLock(_gateInfo._baseInfo.unLockLevel);
				}
				else
				{
					mStateUI.Hide();
				}
			}
		}
		// 本地没有，那么需要下载了
		else
		{
			Debug.Log(assetBundle + "本地没有文件");
			if (_gateInfo.IsLocking())
			{
				mStateUI.Show();
				mStateUI.UpdateProgress(0, true);
				mStateUI.ShowLock(_gateInfo._baseInfo.unLockLevel);
			}
			else
			{
				mStateUI.Show();
				mStateUI.UpdateProgress(0, true);
				mStateUI.ShowNeedDownload();
			}
		}
	}

	private void OnBtnClick(GameObject go, object param)
	{
		// 容错
		if (_gateInfo == null || _clickCallback == null)
		{
			return;
		}

		MusicManager.Instance.PlaySoundEffect("pkg_sound_common/btn_click");

		HandleClick();
	}

	// 按钮处理
	private void HandleClick()
	{
		string assetBundle = _gateInfo._baseInfo.res.assetBundle;
		// Unlike UpdateState, this test does not consult Util.NetAvailable or the lock state; a
		// missing or outdated bundle starts a download instead of entering.
		if (!ResourceManager.Instance.IsSectionResExist(assetBundle) || ResourceManager.Instance.CheckSectionResDownload(assetBundle))
		{
			DownloadGate();
			return;
		}
		EnterGame();
	}

	// 开始资源下载
	private void DownloadGate()
	{
		string assetBundle = _gateInfo._baseInfo.res.assetBundle;
		// A second click during a download of the same bundle does nothing.
		if (ResourceManager.Instance.FindLoadWWW(assetBundle) != null)
		{
			return;
		}

		// 显示进度条
		mStateUI.Show();
		// The lock and download prompts are hidden so only the progress bar shows.
		mStateUI.mObjLock.SetActive(false);
		mStateUI.mObjNeedDownload.SetActive(false);
		mStateUI.UpdateProgress(0, true);

		ResourceManager.Instance.DownloadServerRes(assetBundle, DownloadProgress, DownloadError);
	}

	void DownloadProgress(float value)
	{
		mStateUI.UpdateProgress(value, true);
		// At full progress UpdateState re-reads the local files to pick the final overlay.
		if (value >= 1)
		{
			UpdateState();
		}
	}

	void DownloadError()
	{
		UIManager.Instance.ShowCommonDialog("Download failed. Please check your network and try again.", null);
		UpdateState();
	}

	private void EnterGame()
	{
		_clickCallback(_gateInfo._baseInfo.idx);
	}

	// 加载特效资源
	public bool IsLoadFinish()
	{
		if (_effectObj != null)
		{
			if (!_effectObj.mIsLoadFinish)
			{
				return false;
			}
		}

		foreach (AutoLoadBase item in _autoLoadList)
		{
			if (!item.mIsLoadFinish)
			{
				return false;
			}
		}

		return true;
	}

	public void AfterLoadFinish()
	{
		if (_effectObj != null)
		{
			_effectObj.ChangeRenderQueue();
		}
	}

	/// <summary>
	/// Returns 0 until Init has supplied a gate.
	/// </summary>
	public int GateID
	{
		get
		{
			if (_gateInfo != null)
			{
				return _gateInfo._baseInfo.idx;
			}

			return 0;
		}
	}

	public void Show()
	{
		if (mAllEffect != null)
		{
			mAllEffect.SetActive(true);
		}
	}

	public void Hide()
	{
		if (mAllEffect != null)
		{
			mAllEffect.SetActive(false);
		}
	}
}
