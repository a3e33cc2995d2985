/*
 * Draws an immediate-mode list of the stored crash reports, one row each, with its time and
 * buttons to print its text to the log or remove it.
 */
using UnityEngine;

public class Crashes : MonoBehaviour {

	private void OnGUI()
	{
		CrashReport[] reports = CrashReport.reports;
		GUI.color = Color.black;
		GUILayout.Label("Crash reports:");
		foreach (CrashReport report in reports)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Crash: " + report.time);
			if (GUILayout.Button("Log"))
			{
				Debug.Log(report.text);
			}
			if (GUILayout.Button("Share"))
			{
			}
			if (GUILayout.Button("Remove"))
			{
				report.Remove();
			}
			GUILayout.EndHorizontal();
		}
	}
}
