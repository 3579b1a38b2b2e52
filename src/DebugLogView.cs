/*
 * An on-screen IMGUI console that captures Unity log messages into a capped list and draws them in
 * a scrollable panel, with per-type filters and a text field whose contents are raised as a static
 * GM command event. Awake hooks the Unity log callback, HandleLog appends entries, and OnGUI
 * redraws and measures them on each GUI pass. The static ShowLog property and Initialize control
 * visibility and create or find the component on the "Engine/Logger" object, which Instance
 * caches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DebugLogView : MonoBehaviour
{

    /// <summary>
    /// When true, each new entry moves the scroll offset to the content height measured in the last
    /// drawn pass.
    /// </summary>
    public bool FollowNewLine = false;

    public delegate void GmCommandCallback(string input);

    private static DebugLogView mInStance;

    /// <summary>
    /// Static, so subscribers stay attached across component instances; they are called from the
    /// Send button.
    /// </summary>
    private static GmCommandCallback _gmCommandReceivedHandler;

    public static event GmCommandCallback GmCommandReceived
    {
        add
        {
            _gmCommandReceivedHandler += value;
        }
        remove
        {
            _gmCommandReceivedHandler -= value;
        }
    }

    public int MaxMessage = 50;
    public bool IsShowLog = true;

    private List<LogInfo> messages = new List<LogInfo>();

    private Rect postion;

    /// <summary>
    /// Total height of the entries drawn in the previous GUI pass, used as the scroll content
    /// height in the next one.
    /// </summary>
    private float contentHeight = 0;
    private Vector2 scrollPosition;
    private bool toggle_info = true;
    private bool toggle_warn = true;
    private bool toggle_error = true;
    private bool toggle_exception = true;
    private bool toggle_on = false;

    private string _gmCode;
    private readonly string _defaultGmCode = "Enter GM Code";

    private GUIStyle textStyleBox, textStyleButton, textStyleToggle, textStyleInput;

    private static bool mShowlog = true;

    public DebugLogView()
    {
        _gmCode = _defaultGmCode;
    }

    void Awake()
    {
        // On a 1080-pixel screen, for example, the panel is 450 wide and 1040 high, starting at
        // (10, 30).
        postion = new Rect(10, 30, 450, Screen.height - 40);
        scrollPosition = new Vector2(postion.x + 5, postion.y + 75);
        UnityEngine.Application.logMessageReceivedThreaded += HandleLog;

        IsShowLog = ShowLog;
    }

    void OnGUI()
    {
        if (!IsShowLog)
        {
            return;
        }

        // Styles are built lazily here because GUI.skin may only be read during OnGUI; the box
        // style is created separately, the first time the panel is opened.
        if (null == textStyleToggle)
        {
            textStyleToggle = new GUIStyle(GUI.skin.toggle);
            textStyleToggle.fontSize = 18;

            textStyleButton = new GUIStyle(GUI.skin.button);
            textStyleButton.fontSize = 18;

            textStyleInput = new GUIStyle(GUI.skin.textField);
            textStyleInput.fontSize = 18;
            textStyleInput.normal.textColor = Color.green;
            textStyleInput.hover.textColor = Color.green;
            textStyleInput.focused.textColor = Color.green;
        }

        GUI.Box(new Rect(postion.x, postion.y - 30, 95, 30), "");

        toggle_on = GUI.Toggle(new Rect(postion.x + 2, postion.y - 30, 95, 30), toggle_on, "ShowLog", textStyleToggle);
        if (toggle_on)
        {
            if (null == textStyleBox)
            {
                textStyleBox = new GUIStyle(GUI.skin.box);
                textStyleBox.fontSize = 18;
                textStyleBox.wordWrap = true;
                textStyleBox.alignment = TextAnchor.MiddleLeft;
            }

            GUI.Box(new Rect(postion.x, postion.y, this.postion.width, postion.height), "");

            GUI.Box(new Rect(postion.x + 5, postion.y + 5, postion.width - 10, 30), "");
            toggle_info = GUI.Toggle(new Rect(postion.x + 30, postion.y + 10, 95, 30), toggle_info, "Info", textStyleToggle);
            toggle_warn = GUI.Toggle(new Rect(postion.x + 130, postion.y + 10, 95, 30), toggle_warn, "Warn", textStyleToggle);
            toggle_error = GUI.Toggle(new Rect(postion.x + 230, postion.y + 10, 95, 30), toggle_error, "Error", textStyleToggle);
            toggle_exception = GUI.Toggle(new Rect(postion.x + 330, postion.y + 10, 95, 30), toggle_exception, "Exception", textStyleToggle);

            // GM Input
            if (GUI.Button(new Rect(postion.x + 355, postion.y + 40, 90, 30), "Send", textStyleButton)) {
                if (!string.IsNullOrEmpty(_gmCode)) {
                    CallCommandCallback(_gmCode);
                }
            }
            _gmCode = GUI.TextField(new Rect(postion.x + 5, postion.y + 40, postion.width - 110, 30), _gmCode, 25, textStyleInput);
            // Any left click in this frame clears the placeholder, so typing starts from an empty
            // field; a typed command is never cleared here.
            if (Input.GetMouseButtonDown(0)) {
                if (_gmCode.Equals(_defaultGmCode)) {
                    _gmCode = "";
                }
            }

            // The first rectangle is the visible area. The content rectangle uses the previous
            // pass's contentHeight and is 18 pixels narrower than the view, which leaves room for
            // the scrollbar.
            scrollPosition = GUI.BeginScrollView(new Rect(postion.x + 5, postion.y + 75, postion.width - 10, postion.height - 80), scrollPosition, new Rect(postion.x + 5, postion.y + 75, postion.width - 28, contentHeight), false, false);
            // Reset only after BeginScrollView has used it, then rebuilt below from the entries
            // that pass the filters.
            contentHeight = 0;
            // HandleLog may add entries on a worker thread, so this pass draws a copy taken under
            // the lock.
            List<LogInfo> shown;
            lock (messages)
            {
                shown = new List<LogInfo>(messages);
            }
            for (int i = 0; i < shown.Count; i++)
            {
                if (shown[i].logType == LogType.Log && !toggle_info)
                    continue;
                if (shown[i].logType == LogType.Warning && !toggle_warn)
                    continue;
                if (shown[i].logType == LogType.Error && !toggle_error)
                    continue;
                if (shown[i].logType == LogType.Exception && !toggle_exception)
                    continue;

                textStyleBox.normal.textColor = Color.white;
                var height = shown[i].height;
                var log = shown[i].logString;
                if (shown[i].logType == LogType.Exception)
                {
                    textStyleBox.normal.textColor = Color.red;
                }
                // This if/else starts after the Exception check, so exceptions stay red, errors
                // turn blue and warnings yellow; Assert entries stay white and no toggle hides
                // them.
                if (shown[i].logType == LogType.Error)
                {
                    textStyleBox.normal.textColor = Color.blue;
                }
                else if (shown[i].logType == LogType.Warning)
                {
                    textStyleBox.normal.textColor = Color.yellow;
                }

                // Zero marks an unmeasured entry. The height is measured once at panel width and
                // cached on the LogInfo, so later passes reuse it.
                if (height == 0)
                {
                    height = shown[i].height = textStyleBox.CalcHeight(new GUIContent(log), postion.width);
                }


                GUI.Box(new Rect(postion.x, postion.y + 80 + contentHeight, postion.width, height), log, textStyleBox);
                // Each entry is followed by a 2-pixel gap; entries of 30 and 50 give a
                // contentHeight of 84.
                contentHeight += (height + 2);
            }

            GUI.EndScrollView();
        }
    }


    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // While the log is hidden nothing is recorded, so messages logged during that time never
        // appear later.
        if (IsShowLog)
        {
            LogInfo tmp = new LogInfo();
            tmp.logString = logString;
            tmp.stackTrace = stackTrace;
            tmp.logType = type;
            if (tmp.logType == LogType.Exception)
            {
                tmp.logString = "[" + DateTime.Now.ToLongTimeString() + "]" + logString;
                tmp.logString += "\n" + tmp.stackTrace;
            }

            lock (messages)
            {
                messages.Add(tmp);
                // One entry is removed per add, so with MaxMessage 50 the list holds at most 50
                // entries.
                if (messages.Count > MaxMessage)
                {
                    messages.RemoveAt(0);
                }
            }

            if (FollowNewLine)
            {
                scrollPosition = new Vector2(0f, contentHeight);
            }
        }
    }

    public static DebugLogView Instance
    {
        get
        {
            if (mInStance == null)
            {
                // GameObject.Find with a path looks for a Logger child under a root named Engine;
                // it returns null while none exists.
                GameObject logObject = GameObject.Find("Engine/Logger");
                if (logObject != null)
                {
                    mInStance = logObject.GetComponent<DebugLogView>();
                }
            }
            return mInStance;
        }
    }

    public static void Initialize(bool showLog)
    {
        GameObject logObject = GameObject.Find("Engine/Logger");
        if (logObject == null)
        {
            // An object named Engine must exist here, because SetParent uses its transform.
            GameObject engineObj = GameObject.Find("Engine");
            logObject = new GameObject("Logger");
            // AddComponent runs Awake immediately, which copies the old static ShowLog; the
            // assignment below then overwrites it with showLog.
            mInStance = logObject.AddComponent<DebugLogView>();
            logObject.transform.SetParent(engineObj.transform);
        }
        else
        {
            mInStance = logObject.GetComponent<DebugLogView>();
        }

        ShowLog = showLog;
    }

    public static bool ShowLog
    {
        get
        {
            return mShowlog;
        }
        set
        {
            // Stored statically so that a view created later picks it up in Awake, and pushed to
            // the live instance if there is one.
            mShowlog = value;
            if (mInStance != null)
            {
                mInStance.IsShowLog = value;
            }
        }
    }

    /// <summary>
    /// 触发GM指令输入响应
    /// </summary>
    private static void CallCommandCallback(string input)
    {
        if (null != _gmCommandReceivedHandler)
        {
            _gmCommandReceivedHandler(input);
        }
    }
}
