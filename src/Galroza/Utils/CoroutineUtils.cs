/*
 * Runs an action once after a wait by starting a coroutine on the shared singleton instance. Each
 * static method wraps one instance iterator, which yields a single time before it invokes the
 * action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Galroza.Utils;

namespace Galroza.Utils
{
    public class CoroutineUtils : MonoSingleton<CoroutineUtils>
    {
        public static void OnFrameEnd(System.Action action)
        {
            Instance.StartCoroutine(Instance.EndOfFrameCoroutine(action));
        }

        IEnumerator EndOfFrameCoroutine(System.Action action)
        {
            // Resumes after the current frame has finished rendering, so the action sees that
            // frame's final state.
            yield return new WaitForEndOfFrame();
            action.Invoke();
        }

        public static void Delay(System.Action action, float seconds)
        {
            Instance.StartCoroutine(Instance.SecondsCoroutine(action, seconds));
        }

        IEnumerator SecondsCoroutine(System.Action action, float seconds)
        {
            // WaitForSeconds counts scaled time, so a time scale of zero holds the action back.
            yield return new WaitForSeconds(seconds);
            action.Invoke();
        }

        public static void OnFixedUpdate(System.Action action, float seconds)
        {
            Instance.StartCoroutine(Instance.FixedUpdateCoroutine(action));
        }

        IEnumerator FixedUpdateCoroutine(System.Action action)
        {
            yield return new WaitForFixedUpdate();
            action.Invoke();
        }
    }
}
