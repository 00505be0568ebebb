/*
 * Finds components and objects by type, name or tag across the scene and the transform hierarchy,
 * spawns prefabs under a parent, and changes layer, active state or existence for whole sets of
 * children. The lookups differ in whether they include the source itself and inactive objects, as
 * noted at each method. FindComponentInTree searches the source and its descendants before it
 * walks up the ancestors.
 */
using UnityEngine;
using Galroza.Utils;

/// <summary>
///     ObjectUtils
///     provides general helpers related to objects in the scene
/// </summary>
namespace Galroza.Utils
{
    public class ObjectUtils
    {
        public static T FindObjectOfType<T>() where T : Behaviour
        {
            // Unity's FindObjectOfType skips inactive objects and returns null when none match.
            return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
        }
        public static T[] FindObjectsOfType<T>() where T : Behaviour
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(T)) as T[];
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Behaviour
        {
            // Unlike the scene searches, this also returns inactive objects and assets such as
            // prefabs that are not in a scene.
            return UnityEngine.Resources.FindObjectsOfTypeAll(typeof(T)) as T[];
        }

        public static T GetComponentInChildren<T>(GameObject source) where T : Component
        {
            // The result lists the source's own component first when there is one, and includes
            // inactive descendants, so this can return a component on source itself.
            T[] components = source.GetComponentsInChildren<T>(true); // include inactive
            if (components == null)
            {
                return null;
            }

            if (components.Length == 0)
            {
                return null;
            }

            return components[0];
        }

        public static T GetComponentInParent<T>(GameObject source) where T : Component
        {
            T foundComponent = null;

            // The walk starts at the parent, so source itself is never checked; the loop stops at
            // the nearest ancestor holding a T or past the root, and returns null if none has one.
            Transform currentParent = source.transform.parent;
            if (currentParent != null)
            {
                // loop up the parent chain
                do
                {
                    foundComponent = currentParent.GetComponent<T>();
                    currentParent = currentParent.parent;
                }
                while (currentParent != null && foundComponent == null);
            }

            return foundComponent;
        }

        public static T GetComponentInSelfOrChildren<T>(GameObject source) where T : Component
        {
            T component = source.GetComponent<T>();
            if (component == null)
            {
                // Unity's own GetComponentInChildren ignores inactive descendants, unlike the
                // helper above.
                component = source.GetComponentInChildren<T>();
            }

            return component;
        }

        public static T GetComponentInSelfOrParent<T>(GameObject source) where T : Component
        {
            T component = source.GetComponent<T>();
            if (component == null)
            {
                // Unity's GetComponentInParent checks self again and then the ancestors, nearest
                // first.
                component = source.GetComponentInParent<T>();
            }

            return component;
        }

        /// <summary>
        /// Search order is self, then active descendants, then ancestors nearest first; siblings
        /// and their subtrees are never searched, and null means nothing matched.
        /// </summary>
        public static T FindComponentInTree<T>(Component source) where T : Component
        {
            T component = GetComponentInSelfOrChildren<T>(source.gameObject);
            if (component == null)
            {
                Transform currentParent = source.transform.parent;
                while (currentParent != null)
                {
                    component = currentParent.GetComponent<T>();
                    if (component != null) break;

                    currentParent = currentParent.transform.parent;
                }
            }

            return component;
        }

        /// <summary>
        /// Same search as the Component overload, written out step by step.
        /// </summary>
        public static T FindComponentInTree<T>(GameObject source) where T : Component
        {
            T component = source.GetComponent<T>();
            if (component == null)
            {
                component = source.GetComponentInChildren<T>();
            }

            if (component == null)
            {
                Transform currentParent = source.transform.parent;
                while (currentParent != null)
                {
                    component = currentParent.GetComponent<T>();
                    if (component != null) break;

                    currentParent = currentParent.transform.parent;
                }
            }

            return component;
        }

        public static T FindComponentInRaycastHits<T>(RaycastHit2D[] raycastHits) where T : Component
        {
            foreach (RaycastHit2D hitData in raycastHits)
            {
                if (hitData.collider != null)
                {
                    // Only hits on colliders whose transform is a RectTransform count; the first
                    // match in array order wins, and an empty array yields null.
                    RectTransform hitTransform = hitData.collider.transform as RectTransform;
                    if (hitTransform != null)
                    {
                        T returnComponent = hitTransform.GetComponent<T>();
                        if (returnComponent != null)
                        {
                            return returnComponent;
                        }
                    }
                }
            }

            return null;
        }

        public static GameObject SpawnPrefab(GameObject prefab, Transform parent)
        {
            // The clone is made at the world origin with identity rotation and then reparented
            // keeping its world pose, so its local rotation offsets the parent's rotation; scale
            // and position are then reset to unit scale at the parent's origin.
            GameObject instantiatedPrefab = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            instantiatedPrefab.transform.SetParent(parent);
            instantiatedPrefab.transform.localScale = Vector3.one;
            instantiatedPrefab.transform.localPosition = Vector3.zero;

            return instantiatedPrefab;
        }

        public static T SpawnPrefab<T>(T prefab, Transform parent) where T : MonoBehaviour
        {
            GameObject instantiatedPrefab = GameObject.Instantiate(prefab.gameObject, Vector3.zero, Quaternion.identity);
            instantiatedPrefab.transform.SetParent(parent);
            instantiatedPrefab.transform.localScale = Vector3.one;
            instantiatedPrefab.transform.localPosition = Vector3.zero;

            // Returns the T on the clone's root object.
            return instantiatedPrefab.GetComponent<T>();
        }

        public static GameObject FindInChildren(GameObject source, string name)
        {
            // Includes source and inactive descendants; the first exact, case-sensitive name match
            // in depth-first order wins, with the source itself checked first.
            Transform[] children = source.GetComponentsInChildren<Transform>(true);
            for (int i = 0, len = children.Length; i < len; i++)
            {
                Transform child = children[i];
                if (child.name == name)
                {
                    return child.gameObject;
                }
            }

            return null;
        }

        public static GameObject FindTagInChildren(GameObject source, string tag)
        {
            // Same walk as FindInChildren, matching the tag string instead of the name.
            Transform[] children = source.GetComponentsInChildren<Transform>(true);
            for (int i = 0, len = children.Length; i < len; i++)
            {
                Transform child = children[i];
                if (child.tag == tag)
                {
                    return child.gameObject;
                }
            }

            return null;
        }

        public static string GetGameObjectPath(GameObject obj)
        {
            // Example: a Button under Panel under Canvas gives "Canvas/Panel/Button"; the scene
            // name is not included.
            string path = obj.name;
            while (obj.transform.parent != null)
            {
                obj = obj.transform.parent.gameObject;
                path = obj.name + "/" + path;
            }

            return path;
        }

        public static bool EnsureComponent<T>(GameObject obj) where T : Component
        {
            // Returns true only when a component had to be added.
            if (obj.GetComponent<T>() == null)
            {
                obj.AddComponent<T>();
                return true;
            }

            return false;
        }

        public static void SetLayerRecursively(GameObject obj, string layerName)
        {
            if (null != layerName)
            {
                // NameToLayer returns -1 for an unknown name, so a null or unknown name changes
                // nothing.
                int layerNum = LayerMask.NameToLayer(layerName);
                if (layerNum > -1 && layerNum < 32)
                {
                    SetLayerRecursively(obj, layerNum);
                }
            }
        }

        public static void SetLayerRecursively(GameObject obj, int newLayer)
        {
            if (null == obj)
            {
                return;
            }

            // Sets this object, then recurses depth-first into every child, inactive ones
            // included, so the whole subtree gets the layer.
            obj.layer = newLayer;
            for (int childIndex = 0; childIndex < obj.transform.childCount; ++childIndex)
            {
                Transform child = obj.transform.GetChild(childIndex);
                if (null == child)
                {
                    continue;
                }

                SetLayerRecursively(child.gameObject, newLayer);
            }
        }

        public static void SetChildrenActive(GameObject obj, bool active)
        {
            int childCount = obj.transform.childCount;
            // Only direct children change; the object itself and deeper descendants keep their own
            // active flags, though an inactive parent still hides them.
            for (int childIndex = 0; childIndex < childCount; ++childIndex)
            {
                obj.transform.GetChild(childIndex).gameObject.SetActive(active);
            }
        }

        public static void DestroyChildren(GameObject obj)
        {
            int childCount = obj.transform.childCount;
            for (int childIndex = childCount - 1; childIndex >= 0; --childIndex)
            {
                // Destroy is deferred until after the current update loop, so the children stay in
                // place for the rest of this frame.
                GameObject.Destroy(obj.transform.GetChild(childIndex).gameObject);
            }
        }
    }
}
