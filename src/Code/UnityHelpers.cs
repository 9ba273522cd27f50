/*
 * Adds a depth-first, pre-order search by name to Transform, so a match deep under an earlier
 * child wins over a direct child listed later.
 */
using UnityEngine;

namespace UnityHelpers
{
    public static class TransformExtensions
    {
        // The first descendant of that name, at any depth.
        public static Transform DeepFind(this Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                    return child;
                Transform found = child.DeepFind(name);
                if (found)
                    return found;
            }
            // No match at any depth, a leaf included, gives null.
            return null;
        }
    }
}
