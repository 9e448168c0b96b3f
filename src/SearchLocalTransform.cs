/*
 * Re-points transform references that lie outside this object's hierarchy at the objects with the
 * same relative path beneath it. FreshPathList first records each target's path relative to this
 * transform. SearchLocal or SearchLocalAndKeepPosition then walk targetList and childPathList in
 * step: each path is rewritten with the oldStrings/newStrings replacements, the match is found
 * with Transform.Find, and the reference is swapped in place. Both lists must keep the same length
 * and order.
 */
using ExtensityMethodLibrary;
using System.Collections.Generic;
using UnityEngine;

public class SearchLocalTransform : MonoBehaviour 
{
#region bool
    public bool trackActiveValue = false;
#endregion
#region Transform
    public Transform[] targetList;
#endregion
#region string
    //The path string of targetList.
    public List<string> childPathList = new List<string>();
#endregion
#region "List(T)"
    public List<string> oldStrings = new List<string>();
    public List<string> newStrings = new List<string>();
#endregion

    [ContextMenu("FreshPathList")]
    public void FreshPathList()
    {
        childPathList.Clear();
        for (int i = 0; i < targetList.Length; i++)
        {
            childPathList.Add(GetChildPath(this.transform, targetList[i]));
        }
    }

    public string GetChildPath(Transform parentNode, Transform childNode)
    {
        // A target that is null or not under parentNode gets an empty path, so the list still
        // lines up with targetList.
        if (childNode != null && parentNode.HasChildNode(childNode))
        {
            string path = childNode.GetPath(true);
            // For example, with parent path "Root/Body" and child path "Root/Body/Arm/Hand",
            // skipping parentPath.Length + 1 characters leaves "Arm/Hand".
            string parentPath = parentNode.GetPath(true);
            //Remove the first "/" symbol
            path = path.Substring(parentPath.Length + 1);

            return path;
        }
        return string.Empty;
    }

    [ContextMenu("SearchLocal")]
    public void SearchLocal()
    {
        CheckItemPath(false);
    }
    
    [ContextMenu("SearchLocalAndKeepPosition")]
    public void SearchLocalAndKeepPosition()
    {
        CheckItemPath();
    }

    private void CheckItemPath(bool keepOldPositon = true)
    {
        if (childPathList.Count != targetList.Length)
        {
            Debug.LogError("Error Path List Count");
            return;
        }
        for(int i = 0; i < targetList.Length; i++)
        {
            string aPath = childPathList[i];
            // The path is copied to a local, so a failed lookup that has already rewritten it
            // leaves childPathList unchanged; only a successful swap stores the rewritten path.
            if (CheckTransform(ref targetList[i], ref aPath, this.transform, oldStrings, newStrings, keepOldPositon, trackActiveValue))
            {
                childPathList[i] = aPath;
            }
        }
    }

    public static bool CheckTransform(ref Transform checkTarget, ref string transformPath, Transform targetParent, List<string> oldStrings, List<string> newStrings, bool keepOldPositon, bool trackActiveValue)
    {
        bool result = false;
        // Only acts on references that are set and still outside targetParent; a target already
        // under it is left alone and the method returns false.
        if (checkTarget != null && !targetParent.HasChildNode(checkTarget))
        {
            if (oldStrings != null && oldStrings.Count > 0)
            {
                // Replacements run in list order, each on the result of the previous one, and
                // newStrings needs an entry for every index of oldStrings.
                for (int i = 0; i < oldStrings.Count; i++)
                {
                    transformPath = transformPath.Replace(oldStrings[i], newStrings[i]);
                }
            }
            Transform trans = targetParent.Find(transformPath);
            if (trans != null)
            {
                // SearchLocal passes false, so the found transform takes the old target's local
                // position, rotation and scale; SearchLocalAndKeepPosition leaves the found
                // transform's values untouched.
                if (!keepOldPositon)
                {
                    trans.localPosition = checkTarget.localPosition;
                    trans.localRotation = checkTarget.localRotation;
                    trans.localScale = checkTarget.localScale;
                }
                if (trackActiveValue)
                {
                    trans.gameObject.SetActive(checkTarget.gameObject.activeSelf);
                }
                checkTarget = trans;
                result = true;
            }
            else
            {
                Debug.LogError(targetParent.name + " Can not find " + transformPath);
            }
        }
        return result;
    }
}
