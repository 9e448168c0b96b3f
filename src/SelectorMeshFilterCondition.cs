/*
 * Narrows a selector's result list to mesh filters whose shared mesh passes the configured tests.
 * CullResult runs the tests on targetSelector.results in place, in a fixed order: sub-mesh count,
 * excluded meshes, the allowed-mesh list, excluded name words, then the allowed-word list. Each
 * test only sees what the earlier ones kept. An empty allowed list turns that test off, while each
 * excluded entry is its own pass. Every cull casts entries to MeshFilter and reads sharedMesh, so
 * the results must hold mesh filters with a mesh assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;

public class SelectorMeshFilterCondition : SelectorCondition
{
    #region SubMesh
    public bool requireSingleSubMesh = false;
    public bool requireMultiSubMesh = false;
    #endregion

    #region Mesh Setting
    public List<Mesh> exceptMeshs = new List<Mesh>();
    public List<Mesh> expectMeshs = new List<Mesh>();
    #endregion

    #region MeshName Setting
    public List<string> selfExceptWords = new List<string>();
    public List<string> selfExpectWords = new List<string>();
    #endregion

    public SelectorMeshFilterCondition()
        : base()
    {

    }

    public override void Reset()
    {
        base.Reset();
        // Sets the selector's type name to MeshFilter, the type every cull here casts results to.
        targetSelector.targetTypeName = "MeshFilter";
    }

    [ContextMenu("Cull Result")]
    public override void CullResult()
    {
        if (targetSelector == null)
        {
            return;
        }
        ExtensityMethod.ClearNullItem<Component>(ref targetSelector.results);

        CullSubMeshArrayLength();

        for (int i = 0; i < exceptMeshs.Count; i++)
        {
            CullObjectByExceptMesh(exceptMeshs[i]);
        }
        if (expectMeshs.Count > 0)
        {
            CullObjectByExpectMesh(expectMeshs);
        }

        for (int i = 0; i < selfExceptWords.Count; i++)
        {
            CullObjectByExceptSelfName(selfExceptWords[i]);
        }
        if (selfExpectWords.Count > 0)
        {
            CullObjectByExpectSelfName(selfExpectWords);
        }
    }

    private void CullObjectByExceptMesh(Mesh exceptMesh)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            MeshFilter aFactor = targetSelector.results[i] as MeshFilter;
            if (aFactor.sharedMesh == exceptMesh)
            {
                // After RemoveAt, the next entry shifts into index i, so i-- makes the loop test
                // it instead of skipping it.
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    private void CullObjectByExpectMesh(List<Mesh> expectMeshList)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            MeshFilter aFactor = targetSelector.results[i] as MeshFilter;
            // Keeps an entry only if its shared mesh is one of the listed meshes; for example,
            // with expectMeshs [A, B], a filter using mesh C is removed.
            bool needCull = true;
            for (int j = 0; j < expectMeshList.Count; j++)
            {
                if (aFactor.sharedMesh == expectMeshList[j])
                {
                    needCull = false;
                    break;
                }
            }

            if (needCull)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    private void CullObjectByExceptSelfName(string exceptWord)
    {
        if (!string.IsNullOrEmpty(exceptWord))
        {
            for (int i = 0; i < targetSelector.results.Count; i++)
            {
                MeshFilter aFactor = targetSelector.results[i] as MeshFilter;
                // Name matching is a case-sensitive substring search on the mesh asset's name, not
                // on the game object's name.
                if (aFactor.sharedMesh.name.Contains(exceptWord))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    private void CullObjectByExpectSelfName(List<string> expectWords)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            MeshFilter aFactor = targetSelector.results[i] as MeshFilter;
            bool needCull = true;
            for (int j = 0; j < expectWords.Count; j++)
            {
                if (aFactor.sharedMesh.name.Contains(expectWords[j]))
                {
                    needCull = false;
                    break;
                }
            }

            if (needCull)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    private void CullSubMeshArrayLength()
    {
        // At most one sub-mesh and more than one cannot both hold, so with both flags set the
        // count test is skipped; with neither flag set the loop removes nothing.
        if (requireSingleSubMesh && requireMultiSubMesh)
        {
            return;
        }
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            MeshFilter aFactor = targetSelector.results[i] as MeshFilter;
            // For example, with requireSingleSubMesh a mesh with 3 sub-meshes is removed; with
            // requireMultiSubMesh a mesh with 1 is removed.
            if (requireSingleSubMesh && aFactor.sharedMesh.subMeshCount > 1)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
            if (requireMultiSubMesh && aFactor.sharedMesh.subMeshCount <= 1)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }
}
