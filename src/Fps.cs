/*
 * Shows a frame-rate counter: Update measures frames per real second and refreshes the displayed
 * value every 0.1 s, and OnGUI draws it as a label.
 */
using UnityEngine;

public class Fps : MonoBehaviour
{
	private float m_LastUpdateShowTime = 0f;    //上次更新帧率的时间;  

	/// <summary>
	/// With a 0.01 s interval most frames take a sample, e.g. at 60 fps each 0.0167 s frame gives 1
	/// / 0.0167 ≈ 60.
	/// </summary>
	private float m_UpdateShowDeltaTime = 0.01f;//更新帧率的时间间隔;  

	private int m_FrameUpdate = 0;//帧数;

	private float m_FPS = 0; //帧率

	/// <summary>
	/// Starts at 1 so the first shown value waits one second; later resets use 0.1 s.
	/// </summary>
	private float timers = 1.0f ;

	private float m_showFps = 0 ;

	// Use this for initialization  
	void Start()
	{
		m_LastUpdateShowTime = Time.realtimeSinceStartup;
	}

	// Update is called once per frame  
	void Update()
	{
		m_FrameUpdate++;
		if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
		{
			m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
			m_FrameUpdate = 0;
			m_LastUpdateShowTime = Time.realtimeSinceStartup;
		}
	
		timers -= Time.deltaTime ;
		if(timers < 0)
		{
			timers = 0.1f ;
			m_showFps = m_FPS ;
		}
	}

	void OnGUI()
	{
		GUIStyle style = new GUIStyle();
		style.normal.background = null;    //这是设置背景填充的  
		style.normal.textColor= new Color(0.8f,0.6f,0.0f);   //设置字体颜色的  
		style.fontSize = 28;       //当然，这是字体大小  
		GUI.Label(new Rect(20, Screen.height * 0.125f, 100, 100), "FPS: " + m_showFps, style);
	}
}
