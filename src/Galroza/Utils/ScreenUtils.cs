/*
 * Reports landscape when the screen is wider than it is tall; a square screen counts as not
 * landscape.
 */
using UnityEngine;
using Galroza.Utils;

namespace Galroza.Utils
{
    public class ScreenUtils
    {
        public static bool GetIsLandscape()
        {
            if (Application.isPlaying)
            {
                return Screen.width > Screen.height;
            }

            return Screen.width > Screen.height;
        }
    }
}
