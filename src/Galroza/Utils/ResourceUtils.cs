/*
 * Maps the running platform to a lowercase identifier and splits slash-separated resource paths
 * into folder and leaf name.
 */
using UnityEngine;
using Galroza.Utils;

namespace Galroza.Utils
{
    public class ResourceUtils
    {
        public static string GetPlatformIdentifier()
        {
            // These cases repeat the overload's, so the result always equals
            // GetPlatformIdentifier(Application.platform).
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer: return "iphone";
                case RuntimePlatform.Android: return "android";

                default:
                    return GetPlatformIdentifier(Application.platform);
            }

        }

        public static string GetPlatformIdentifier(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.IPhonePlayer: return "iphone";
                case RuntimePlatform.Android: return "android";

                default:
                    // Example: WindowsPlayer gives "windows", OSXEditor gives "osx", and
                    // WebGLPlayer gives "webgl".
                    return platform.ToString().Replace("Player", string.Empty).Replace("Editor", string.Empty).ToLower();
            }
        }

        public static string GetResourceLeafName(string resourcePath)
        {
            string[] components = resourcePath.Split('/');
            return components[components.Length - 1];
        }

        public static void SplitPathAndName(string fullPath, out string path, out string name)
        {
            int pathSepIndex = fullPath.LastIndexOf('/');
            // Example: "ui/icons/star" gives path "ui/icons" and name "star"; a lone leading slash
            // at index 0 falls to the else branch, so "/star" keeps the slash in its name.
            if (pathSepIndex > 0)
            {
                path = fullPath.Substring(0, pathSepIndex);
                name = fullPath.Substring(pathSepIndex + 1, fullPath.Length - (pathSepIndex + 1));
            }
            else
            {
                path = string.Empty;
                name = fullPath;
            }
        }
    }
}
