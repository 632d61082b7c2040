/*
 * Holds the label and button references of the common dialog.
 */
using UnityEngine;

public class UICommonDialog : MonoBehaviour
{
	public UILabel mLabelText;
	public GameObject mBtnOk;
	public GameObject mBtnClose;
}
