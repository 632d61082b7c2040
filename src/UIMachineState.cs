/*
 * Drives one machine's status widget: showing or hiding the whole object, filling a progress
 * sprite with an optional percentage label, and switching between a lock marker with its level and
 * a needs-download marker. The referenced objects start null and must be assigned before these
 * methods run.
 */
using UnityEngine;


public class UIMachineState : MonoBehaviour
{
	public GameObject       mBtnBg                  = null;
	public UISprite         mProgressbar            = null;
	public UILabel          mLabelProgress          = null;
	public GameObject       mObjLock                = null;
	public GameObject       mObjNeedDownload        = null;
	public UILabel          mLableLock   			= null;

	void Awake()
	{
		
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void UpdateProgress(float progressValue, bool isShowLable = true)
	{
		mProgressbar.fillAmount = progressValue;

		// Zero or negative progress leaves the label blank rather than showing "0%".
		if (isShowLable == false || progressValue <= 0f)
		{
			mLabelProgress.text =  string.Empty;
		}
		else
		{
			// The cast truncates, so 0.999 shows as 99%, not 100%.
			int iPercentageValue = (int)(progressValue * 100.0f);
			string strPercetageValue = string.Format("{0}%", iPercentageValue);
			mLabelProgress.text = strPercetageValue;
		}
		
	}

	public void ShowNeedDownload()
	{
		// The two markers are kept mutually exclusive; ShowLock reverses this pair.
		mObjLock.SetActive(false);
		mObjNeedDownload.SetActive(true);
	}

	public void ShowLock(int lockLevel)
	{
		mObjLock.SetActive(true);
		mLableLock.text = lockLevel.ToString();
		mObjNeedDownload.SetActive(false);
	}
}
