// Stand-in for the ad service (UnityEngine.Advertisements): no ads are served here. Show logs the
// ad and reports nextResult, which a test may set (Finished unless set).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult nextResult = ShowResult.Finished;

		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions showOptions = null)
		{
			Debug.Log("Ad '" + placementId + "' shown: " + nextResult);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(nextResult);
		}
	}
}
