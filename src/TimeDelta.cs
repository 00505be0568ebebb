using System.Collections;
using UnityEngine;

public static class TimeDelta
{
	/// <summary>
	/// Yield this from a coroutine. It waits in real time, so Time.timeScale does not hold it.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}
}
