/*
 * Gives every test a fresh engine and resets the static state of the platform fakes, which would
 * otherwise carry over from one test to the next. Tests run one at a time because they share that
 * state.
 */
using System;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world; builds objects as a scene holds them.
public abstract class Scene : IDisposable
{
	protected Scene()
	{
		Engine.Reset();
		Debug.output = System.IO.TextWriter.Null;
		IABAndroid.asked.Clear();
		VCast.shown = Amazon.shown = 0;
		BillingRevolution.gameObjectName = BillingRevolution.callbackMethod = null;
		EtceteraAndroid.shown = null;
		EtceteraAndroid.progressShowing = false;
		OpenFeint.initialized = OpenFeint.dashboardOpened = false;
		OpenFeint.unlocked.Clear();
		LORVOZA.events.Clear();
		LORVOZA.adsRunning = LORVOZA.ratingShown = false;
		Utils.EnableMouseEvents();
	}

	public void Dispose() { Engine.Reset(); }

	protected static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// Without a parent the object stays at the root.
		if (parent != null) go.transform.parent = parent;
		return go;
	}
}
