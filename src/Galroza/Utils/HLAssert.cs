using UnityEngine;

namespace Galroza.Utils
{
    public static class HLAssert
    {
        /// <summary>
        /// Logs the message as an error when the condition is false, and goes on.
        /// </summary>
        public static void True(bool condition, string message)
        {
            if (!condition)
            {
                Debug.LogError("Assertion failed: " + message);
            }
        }
    }
}
