// Stand-ins for Prime31's EtceteraAndroid (alerts, e-mail composer, web view, progress dialog),
// OpenFeint (achievements) and LORVOZA (ads, analytics, rating). They print what they would show and
// keep it for the host to read.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	// the plugin's namespace, which LORVOZATest imports
	static class Plugin { }
}

public static class EtceteraAndroid
{
	public static string shown;
	public static bool progressShowing;

	static void Show(string what) { shown = what; Debug.Log("[Android] " + what); }

	/// <summary>
	/// These only log the text and keep it in shown; no dialog, composer or web view opens, unlike
	/// the Prime31 plugin, which shows native Android ones.
	/// </summary>
	public static void showAlert(string title, string message, string positiveButton) { Show("alert: " + title + " | " + message + " | " + positiveButton); }
	public static void showProgressDialog(string title, string message) { progressShowing = true; Show("progress: " + title + " | " + message); }
	public static void hideProgressDialog() { progressShowing = false; }
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) { Show("email: " + toAddress + " | " + subject + " | " + text); }
	public static void showWebView(string title, string url) { Show("web: " + title + " | " + url); }
}

public static class OpenFeint
{
	public static bool initialized, dashboardOpened;
	public static readonly List<int> unlocked = new List<int>();

	public static void Init() { initialized = true; }
	public static bool isInitialized() { return initialized; }
	public static void OpenDashboard() { dashboardOpened = true; Debug.Log("[OpenFeint] dashboard"); }
	/// <summary>
	/// Only recorded here; nothing reaches the OpenFeint service.
	/// </summary>
	public static void UnlockAchievement(int achievementId) { if (!unlocked.Contains(achievementId)) unlocked.Add(achievementId); Debug.Log("[OpenFeint] achievement " + achievementId); }
}

public static class LORVOZA
{
	public static bool adsRunning, ratingShown;
	public static readonly List<string> events = new List<string>();

	public static void StartAds() { adsRunning = true; }
	public static void StopAds() { adsRunning = false; }
	public static void ShowRating() { ratingShown = true; Debug.Log("[LORVOZA] rating prompt"); }
	public static void ReportEvent(string eventName) { events.Add(eventName); }
	public static void ReportEventWithParams(string eventName, Dictionary<string, string> parameters)
	{
		foreach (KeyValuePair<string, string> p in parameters) eventName += " " + p.Key + "=" + p.Value;
		events.Add(eventName);
	}
}
