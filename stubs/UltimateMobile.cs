// Stand-in for the mobile plug-in (SA.Common.Pattern, UM_GameServiceManager,
// UM_InAppPurchaseManager, AndroidNativeUtility): no store or sign-in service is reached. Billing's
// Connect always reports a connection that did not succeed (unpaid); the game service's Connect
// reports no sign-in and stays not connected; the native preloader only logs.
using System;
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : class, new()
	{
		static T instance;
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}
}

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_BillingConnectionResult
{
	public bool isSuccess;
	public string message;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	public UM_ConnectionState ConnectionSate { get; private set; } = UM_ConnectionState.DISCONNECTED;

	public void Connect()
	{
		Debug.Log("Game services: no sign-in here");
		ConnectionSate = UM_ConnectionState.DISCONNECTED;
		if (OnPlayerDisconnected != null) OnPlayerDisconnected();
	}
}

public class UM_InAppPurchaseManager
{
	public static UM_InAppPurchaseManager Client { get; } = new UM_InAppPurchaseManager();

	public event Action<UM_BillingConnectionResult> OnServiceConnected;

	public void Connect()
	{
		Debug.Log("Billing: not connected");
		if (OnServiceConnected != null) OnServiceConnected(new UM_BillingConnectionResult { isSuccess = false, message = "Billing is not available" });
	}
}

public static class AndroidNativeUtility
{
	public static void ShowPreloader(string title, string message) { Debug.Log("Preloader: " + title + " " + message); }
	public static void HidePreloader() { Debug.Log("Preloader hidden"); }
}
