/*
 * Sets Unity's target frame rate once at start and, while isShowFPS is 1, averages the frame count
 * over each measuring window and draws that average on screen.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class FPSManager : MonoBehaviour {
	
	public int FPSFrameRate = 120;
	 
	[HideInInspector]
	public float fpsMeasuringDelta = 2.0f;

	public int isShowFPS;
	private float timePassed;
	private int m_FrameCount = 0;
	private float m_FPS = 0.0f;

	void Start() {
		timePassed = 0.0f;
		UnityEngine.Application.targetFrameRate = FPSFrameRate;
    }

    void Update() {
        m_FrameCount = m_FrameCount + 1;
        timePassed = timePassed + Time.deltaTime;
		
        // While isShowFPS is not 1, frames and time keep piling up without a reset, so the first
        // average after display turns on spans all of them; for example 240 frames over 2.1 s
        // gives about 114.3.
        if (timePassed > fpsMeasuringDelta && isShowFPS == 1) {
            m_FPS = m_FrameCount / timePassed;
            timePassed = 0.0f;
            m_FrameCount = 0;
        }
    }

    void OnGUI() {
		if (isShowFPS == 1) {
			GUIStyle bb = new GUIStyle();
			bb.normal.background = null;    //这是设置背景填充的
			bb.normal.textColor = new Color(1.0f, 0.5f, 0.0f);   //设置字体颜色的
			bb.fontSize = 40;       //当然，这是字体大小
			GUI.Label(new Rect(Screen.width / 2 - 120, 200, 200, 200), "FPS: " + m_FPS, bb);
		}
	}
}
