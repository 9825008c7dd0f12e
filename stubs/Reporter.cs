// Stand-in for the in-game log viewer (Reporter) that ReporterGUI draws: it keeps the log messages the
// game writes and draws them as labels.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	readonly List<string> logs = new List<string>();

	void Awake()
	{
		Application.logMessageReceived += CaptureLog;
	}

	void OnDestroy()
	{
		Application.logMessageReceived -= CaptureLog;
	}

	void CaptureLog(string condition, string stackTrace, LogType type)
	{
		logs.Add(type + ": " + condition);
	}

	public void OnGUIDraw()
	{
		for (int i = 0; i < logs.Count; i++)
			GUI.Label(new Rect(10, 10 + i * 20, 600, 20), logs[i]);
	}
}
