/*
 * Narrows a selector's results to UI Text components by font and font style. CullResult removes
 * entries using any excluded font and keeps only those using one of the expected fonts. It then
 * does the same with font styles. An empty expected list skips its step. The culls cast each entry
 * to Text, so the results are expected to hold Text components.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ExtensityMethodLibrary;

public class SelectorTextCondition : SelectorCondition
{
    public List<Font> exceptFonts = new List<Font>();
    public List<Font> expectFonts = new List<Font>();

    public List<FontStyle> exceptFontsStyle = new List<FontStyle>();
    public List<FontStyle> expectFontsStyle = new List<FontStyle>();

    public SelectorTextCondition()
        : base()
    {

    }

    public override void Reset()
    {
        base.Reset();
        // Sets the selector's type name to Text, the type the culls cast entries to.
        targetSelector.targetTypeName = "Text";
    }

    [ContextMenu("Cull Result")]
    public override void CullResult()
    {
        if (targetSelector == null)
        {
            return;
        }
        ExtensityMethod.ClearNullItem<Component>(ref targetSelector.results);

        for (int i = 0; i < exceptFonts.Count; i++)
        {
            CullObjectByExceptFont(exceptFonts[i]);
        }
        if (expectFonts.Count > 0)
        {
            CullObjectByExpectFont(expectFonts);
        }

        for (int i = 0; i < exceptFontsStyle.Count; i++)
        {
            CullObjectByExceptFontStyle(exceptFontsStyle[i]);
        }
        if (expectFontsStyle.Count > 0)
        {
            CullObjectByExpectFontStyle(expectFontsStyle);
        }
    }

    #region Fonts
    private void CullObjectByExceptFont(Font exceptFont)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            // Each excluded font is its own pass over the list, and an entry is removed if its
            // font is that asset.
            if ((targetSelector.results[i] as Text).font == exceptFont)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    private void CullObjectByExpectFont(List<Font> expectFontList)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Text aFactor = targetSelector.results[i] as Text;
            bool needCull = true;
            for (int j = 0; j < expectFontList.Count; j++)
            {
                if (aFactor.font == expectFontList[j])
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

    #region FontsStyle
    private void CullObjectByExceptFontStyle(FontStyle exceptFontStyle)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            // Style matching is exact: with exceptFontsStyle [Bold], a BoldAndItalic text is kept,
            // because FontStyle.BoldAndItalic is a separate value.
            if ((targetSelector.results[i] as Text).fontStyle == exceptFontStyle)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    private void CullObjectByExpectFontStyle(List<FontStyle> expectFontStyleList)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            // This is the only pass that steps over null and non-Text entries; it leaves them in
            // the list instead of testing them.
            if (targetSelector.results[i] == null ||
                !(targetSelector.results[i] is Text))
            {
                continue;
            }
            Text aFactor = targetSelector.results[i] as Text;
            bool needCull = true;
            for (int j = 0; j < expectFontStyleList.Count; j++)
            {
                // For example, with expectFontsStyle [Normal, Italic], a Bold text is removed and
                // an Italic one is kept.
                if (aFactor.fontStyle == expectFontStyleList[j])
                {
                    needCull = false;
                    break;
                }
            }

            if (needCull)
            {
                targetSelector.results.RemoveAt(i);
                // Stepping i back after RemoveAt re-tests the entry that moved into index i.
                i--;
            }
        }
    }
    #endregion
}
