// Stand-in for the DataEye DCAgent analytics SDK: nothing is sent anywhere; each call logs what it
// was told.
using UnityEngine;

public static class DCAgent
{
	public static void setReportMode(DCReportMode mode) { Debug.Log("DCAgent.setReportMode " + mode); }
	public static void setDebugMode(bool debug) { Debug.Log("DCAgent.setDebugMode " + debug); }
	public static void onResume() { Debug.Log("DCAgent.onResume"); }
	public static void onPause() { Debug.Log("DCAgent.onPause"); }
	public static void onKillProcessOrExit() { Debug.Log("DCAgent.onKillProcessOrExit"); }

	public static string getUID()
	{
		Debug.Log("DCAgent.getUID");
		return "local";
	}
}

public static class DCVirtualCurrency
{
	public static void paymentSuccess(string time, int amount, string currency, string channel)
	{
		Debug.Log(string.Format("DCVirtualCurrency.paymentSuccess {0} {1} {2} {3}", time, amount, currency, channel));
	}
}
