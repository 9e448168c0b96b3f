/*
 * Small helpers used across the project: list clean-up that knows destroyed objects, hierarchy
 * paths and ancestry, layer masks, destroying in play or edit mode, and enum parsing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ExtensityMethodLibrary
{
    public static class ExtensityMethod
    {
        // Removes null and destroyed entries from the list itself.
        public static void ClearNullItem<T>(ref List<T> list)
        {
            if (list == null)
            {
                list = new List<T>();
                return;
            }
            list.RemoveAll(item => item == null || (item is UnityEngine.Object && (item as UnityEngine.Object) == null));
        }

        public static List<T> GetComponentsInChildren<T>(GameObject root, bool includeInactive) where T : Component
        {
            List<T> list = new List<T>();
            if (root != null)
            {
                list.AddRange(root.GetComponentsInChildren<T>(includeInactive));
            }
            return list;
        }

        // "Root/Parent/Child": the names from the top of the hierarchy down, with the node's own
        // name when includeSelf, so a child's path starts with its parent's path and "/".
        public static string GetPath(this Transform node, bool includeSelf)
        {
            if (node == null)
            {
                return string.Empty;
            }
            string path = includeSelf ? node.name : string.Empty;
            Transform parent = node.parent;
            while (parent != null)
            {
                path = string.IsNullOrEmpty(path) ? parent.name : parent.name + "/" + path;
                parent = parent.parent;
            }
            return path;
        }

        // Is child below parent at any depth (not the parent itself)?
        public static bool HasChildNode(this Transform parent, Transform child)
        {
            if (parent == null || child == null)
            {
                return false;
            }
            Transform node = child.parent;
            while (node != null)
            {
                if (node == parent)
                {
                    return true;
                }
                node = node.parent;
            }
            return false;
        }

        public static bool IsInLayerMask(this GameObject target, LayerMask mask)
        {
            return (mask.value & (1 << target.layer)) != 0;
        }

        public static void DestroyObject(this GameObject target)
        {
            if (Application.isPlaying)
            {
                UnityEngine.Object.Destroy(target);
            }
            else
            {
                UnityEngine.Object.DestroyImmediate(target);
            }
        }

        public static T ParseEumn<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
