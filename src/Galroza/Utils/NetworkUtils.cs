/*
 * Reports whether the device has any network route, with a static switch that forces a negative
 * answer, and offers a coroutine that waits until a route appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Galroza.Utils
{
    public class NetworkUtils
    {
        public static float pollingNetworkDelay = 1.0f; // seconds
        public static bool forceBrokenInternet = false; // only for debugging

        public static IEnumerator PollForConnection()
        {
            // The do-while always waits one delay first, even when already connected.
            do
            {
                yield return new WaitForSeconds(pollingNetworkDelay);
            } while (!NetworkAvailable());
        }

        public static bool NetworkAvailable()
        {
            if (forceBrokenInternet)
            {
                return false;
            }

            return Application.internetReachability != NetworkReachability.NotReachable;
        }

    }
}
