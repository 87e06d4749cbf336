using UnityEngine;
using System.Collections;

public class MyLog : MonoBehaviour
{
    string myLog;
    private Queue myLogQueue = new Queue();

    void Start()
    {
    }
    void OnEnable()
    {
        Application.logMessageReceived += HandleLog;
    }
    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }
    /// <summary>
    /// Every log message is kept and the whole queue is rebuilt into one string drawn by OnGUI.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        myLog = logString;
        string newString = "\n" + myLog;
        myLogQueue.Enqueue(newString);
        if (myLog.Length > 10)
        {
            myLog.Remove(0);
        }
        // Exceptions also get their stack trace added as a separate entry.
        if (type == LogType.Exception)
        {
            newString = "\n" + stackTrace;
            myLogQueue.Enqueue(newString);
        }
        myLog = string.Empty;
        foreach (string mylog in myLogQueue)
        {
            myLog += mylog;
        }
    }

    void OnGUI()
    {
        GUILayout.Label(myLog);
    }
}
