// Stand-in for the CmBilling Android billing SDK: no store is reached. Every purchase answers
// unpaid (`code|3`) to the named object's method; only a test's own call may switch it to paid
// (`code|1`). The platform's exit dialog answers 1 (leave).
using UnityEngine;

public class CmBillingAndroid
{
	static readonly CmBillingAndroid instance = new CmBillingAndroid();
	public static CmBillingAndroid Instance { get { return instance; } }

	/// <summary>Set by tests only (internal): answer paid.</summary>
	internal bool answerPaid;

	public bool IsMusicEnabled() { return true; }

	public void DoBilling(bool first, bool second, string code, string extra, string objectName, string method)
	{
		Debug.Log("Billing " + code + (answerPaid ? ": paid" : ": unpaid"));
		GameObject.Find(objectName).SendMessage(method, code + (answerPaid ? "|1" : "|3"));
	}

	public void ExitWithCallback(string objectName, string method)
	{
		GameObject.Find(objectName).SendMessage(method, "1");
	}
}
