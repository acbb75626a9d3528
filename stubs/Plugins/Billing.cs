// Stand-ins for the store plugins: Prime31's IABAndroid/IABAndroidManager (Google Play in-app
// billing), Verizon's VCast, Boost's BillingRevolution and the Amazon store. A billing service can't be
// had here: each records what it was asked and answers unpaid. No purchase ever succeeds by itself;
// only a test's own call to a Raise… method gives the success events.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
	public static readonly List<string> asked = new List<string>();
	static void Ask(string what) { asked.Add(what); Debug.Log("[Google Play billing] " + what); }

	public static void init(string publicKey) { Ask("init"); }
	public static void purchaseProduct(string productId) { Ask("purchaseProduct " + productId); }
	public static void restoreTransactions() { Ask("restoreTransactions"); }
	public static void stopBillingService() { Ask("stopBillingService"); }
}

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	// for a test's own call only
	public static void RaiseBillingSupported(bool isSupported) { if (billingSupportedEvent != null) billingSupportedEvent(isSupported); }
	public static void RaisePurchaseSucceeded(string productId) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); }
}

public static class VCast
{
	public static int shown;
	public static void Show() { shown++; Debug.Log("[VCast] purchase screen shown"); }
}

// Answers, when a test says so, by SendMessage(callbackMethod, result) to the named object.
public static class BillingRevolution
{
	public static string gameObjectName, callbackMethod;
	public static void Show(string gameObjectName, string callbackMethod)
	{
		BillingRevolution.gameObjectName = gameObjectName;
		BillingRevolution.callbackMethod = callbackMethod;
		Debug.Log("[Billing Revolution] purchase screen shown");
	}
}

public static class Amazon
{
	public static int shown;
	public static void Show() { shown++; Debug.Log("[Amazon] purchase screen shown"); }
}
