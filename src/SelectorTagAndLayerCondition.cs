/*
 * Narrows a selector's results by tag and layer. CullResult removes entries carrying any excluded
 * tag and keeps only those with one of the expected tags. It then applies the excluded and
 * expected layer masks. Empty tag lists and masks left at zero skip their step. Entries are tested
 * through their game objects, so any Component type works here.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;

public class SelectorTagAndLayerCondition : SelectorCondition
{
    #region Exception Layer
    public LayerMask exceptLayers;
    public LayerMask expectLayers;
    #endregion

    #region Tag
    public List<string> exceptTags = new List<string>();
    public List<string> expectTags = new List<string>();
    #endregion

    public SelectorTagAndLayerCondition()
        : base()
    {

    }

    public override void Reset()
    {
        base.Reset();
    }

    [ContextMenu("Cull Result")]
    public override void CullResult()
    {
        if (targetSelector == null)
        {
            return;
        }
        ExtensityMethod.ClearNullItem<Component>(ref targetSelector.results);

        for (int i = 0; i < exceptTags.Count; i++)
        {
            CullObjectByExceptTag(exceptTags[i]);
        }
        if (expectTags.Count > 0)
        {
            CullObjectByExpectTag(expectTags);
        }

        // A mask value of 0 holds no layers and is taken as unset, which also stops an empty
        // expected mask from removing every entry.
        if (exceptLayers.value != 0)
        {
            CullObjectByExceptLayer(exceptLayers);
        }
        if (expectLayers.value != 0)
        {
            CullObjectByExpectLayer(expectLayers);
        }
    }

    #region Tags
    private void CullObjectByExceptTag(string exceptTag)
    {
        if (!string.IsNullOrEmpty(exceptTag))
        {
            for (int i = 0; i < targetSelector.results.Count; i++)
            {
                // Tags compare by exact string equality, so case and spelling must match exactly.
                if (targetSelector.results[i].tag == exceptTag)
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    private void CullObjectByExpectTag(List<string> expectTags)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            bool needCull = true;
            // An entry survives if its tag equals any listed tag; for example, with ["Player",
            // "Enemy"], an entry tagged "Untagged" is removed.
            for (int j = 0; j < expectTags.Count; j++)
            {
                if (targetSelector.results[i].tag == expectTags[j])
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
    #endregion

    #region Layer
    private void CullObjectByExceptLayer(LayerMask exceptLayer)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if (targetSelector.results[i].gameObject.IsInLayerMask(exceptLayer))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    private void CullObjectByExpectLayer(LayerMask expectLayer)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            // Entries for which IsInLayerMask is false against the expected mask are removed, the
            // reverse of the excluded-layer pass.
            if (!targetSelector.results[i].gameObject.IsInLayerMask(expectLayer))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }
    #endregion
}
