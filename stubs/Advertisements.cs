// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched; a shown ad is
// printed and answers at once, ready and watched to the end unless a test says otherwise.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool ready = true;
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady(string placementId) => ready;

		public static void Show(string placementId) => Show(placementId, null);

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("[Ad] showing " + placementId);
			showOptions?.resultCallback?.Invoke(result);
		}
	}
}
