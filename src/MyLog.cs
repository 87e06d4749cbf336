/*
 * Mirrors Unity's log output on screen while enabled. It subscribes to logMessageReceived, keeps
 * recent lines in a queue, and rebuilds one string for OnGUI to draw.
 */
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
    /// Only the newest ten or so entries are kept, rebuilt into one string drawn by OnGUI.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        string newString = "\n" + logString;
        myLogQueue.Enqueue(newString);
        // Trimming happens before any stack trace is appended, so after an exception the queue
        // holds 11 entries until the next message.
        if (myLogQueue.Count > 10)
        {
            myLogQueue.Dequeue();
        }
        if (type == LogType.Exception)
        {
            newString = "\n" + stackTrace;
            myLogQueue.Enqueue(newString);
        }
        myLog = string.Empty;
        foreach (string entry in myLogQueue)
        {
            myLog += entry;
        }
    }

    void OnGUI()
    {
        GUILayout.Label(myLog);
    }
}
