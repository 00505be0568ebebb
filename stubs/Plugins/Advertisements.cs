// Stand-in for the Unity Ads plugin (UnityEngine.Advertisements): placements are ready once
// initialized, and Show prints the placement and answers Finished (the video was watched) on the
// next frame, after the ad, unless a test set another result or made the placements not ready.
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
		/// <summary>For tests: the answer to the next Show, and whether placements are ready.</summary>
		public static ShowResult result = ShowResult.Finished;
		public static bool ready = true;

		static Advertisement()
		{
			Engine.Resetting += () =>
			{
				isInitialized = false;
				result = ShowResult.Finished;
				ready = true;
			};
		}

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			Engine.Print("Advertisement.Initialize: " + gameId + (testMode ? " (test mode)" : ""));
			isInitialized = true;
		}

		public static bool IsReady(string placementId) { return isInitialized && ready; }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult answer = result;
			Engine.Print("Advertisement.Show: " + placementId + " -> " + answer);
			if (options != null && options.resultCallback != null) Engine.NextFrame(() => options.resultCallback(answer));
		}
	}
}
