/*
 * Narrows a selector's results to renderers whose material setup passes the configured tests.
 * CullResult edits targetSelector.results in place, in a fixed order: material slot count,
 * excluded then allowed materials, excluded then allowed textures read from one named property,
 * and excluded then allowed shaders. Each test looks across every shared material slot of a
 * renderer, and one matching slot is enough for a hit. An empty allowed list turns its test off,
 * and each cull casts entries to Renderer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ExtensityMethodLibrary;

public class SelectorRendererCondition : SelectorCondition
{
    #region Material
    public bool requireSingleMatetrial = false;
    public bool requireMultiMatetrial = false;
    public List<Material> exceptMaterials = new List<Material>();
    public List<Material> expectMaterials = new List<Material>();
    #endregion

    #region Texture
    public List<Texture> exceptTextures = new List<Texture>();
    public List<Texture> expectTextures = new List<Texture>();
    /// <summary>
    /// Every texture test reads this one property on each material slot, so a texture assigned
    /// under a different property name is not seen.
    /// </summary>
    public string texturePropertyName = "_MainTex"; 
    #endregion

    #region Shader
    public List<Shader> exceptShaders = new List<Shader>();
    public List<Shader> expectShaders = new List<Shader>();
    #endregion

    public SelectorRendererCondition()
        : base()
    {

    }

    public override void Reset()
    {
        base.Reset();

        // Sets the selector's type name to Renderer, the type each cull casts results to.
        targetSelector.targetTypeName = "Renderer";
    }

    [ContextMenu("Cull Result")]
    public override void CullResult()
    {
        if (targetSelector == null)
        {
            return;
        }
        ExtensityMethod.ClearNullItem<Component>(ref targetSelector.results);

        #region Materials
        CullMaterialArrayLength();
        for (int i = 0; i < exceptMaterials.Count; i++)
        {
            CullObjectByExceptMaterial(exceptMaterials[i]);
        }
        if (expectMaterials.Count > 0)
        {
            CullObjectByExpectMaterial(expectMaterials);
        }
        #endregion

        #region Textures
        for (int i = 0; i < exceptTextures.Count; i++)
        {
            CullObjectByExceptTexture(texturePropertyName, exceptTextures[i]);
        }
        if (expectTextures.Count > 0)
        {
            CullObjectByExpectTexture(texturePropertyName, expectTextures);
        }
        #endregion

        #region Shader
        for (int i = 0; i < exceptShaders.Count; i++)
        {
            CullObjectByExceptShader(exceptShaders[i]);
        }
        if (expectShaders.Count > 0)
        {
            CullObjectByExpectShader(expectShaders);
        }
        #endregion
    }

    #region Materials
    private void CullObjectByExceptMaterial(Material exceptMaterial)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Renderer aFactor = targetSelector.results[i] as Renderer;
            if (ContainTargetMaterial(aFactor, exceptMaterial))
            {
                targetSelector.results.RemoveAt(i);
                // RemoveAt shifts the next entry into index i, so i-- makes the loop test that
                // entry too.
                i--;
            }
        }
    }

    private void CullObjectByExpectMaterial(List<Material> expectMaterialList)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Renderer aFactor = targetSelector.results[i] as Renderer;
            // For example, a renderer using [A, B] with expectMaterials [B, C] is kept because
            // slot B matches, while one using only [D] is removed.
            bool needCull = true;
            for (int j = 0; j < expectMaterialList.Count; j++)
            {
                if (ContainTargetMaterial(aFactor, expectMaterialList[j]))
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

    /// <summary>
    /// Returns true as soon as any shared material slot is the given material; a renderer with no
    /// slots returns false.
    /// </summary>
    public bool ContainTargetMaterial(Renderer targetRenderer, Material targetMaterial)
    {
        bool result = false;
        for (int matIndex = 0; matIndex < targetRenderer.sharedMaterials.Length; matIndex++)
        {
            if (targetRenderer.sharedMaterials[matIndex] == targetMaterial)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    #endregion

    #region Textures
    private void CullObjectByExceptTexture(string targetPropertyName, Texture exceptTexture)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Renderer aFactor = targetSelector.results[i] as Renderer;
            if (ContainTargetTexture(aFactor, targetPropertyName, exceptTexture))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    private void CullObjectByExpectTexture(string targetPropertyName, List<Texture> expectTextureList)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Renderer aFactor = targetSelector.results[i] as Renderer;
            bool needCull = true;
            for (int j = 0; j < expectTextureList.Count; j++)
            {
                if (ContainTargetTexture(aFactor, targetPropertyName, expectTextureList[j]))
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

    public bool ContainTargetTexture(Renderer targetRenderer, string propertyName, Texture targetTexture)
    {
        bool result = false;
        for (int matIndex = 0; matIndex < targetRenderer.sharedMaterials.Length; matIndex++)
        {
            // Empty material slots are skipped, so GetTexture is only called on real materials.
            if (targetRenderer.sharedMaterials[matIndex] == null)
            {
                continue;
            }
            // Compares the texture held under propertyName on each slot; the renderer is a hit if
            // any one slot holds the target texture.
            if (targetRenderer.sharedMaterials[matIndex].GetTexture(propertyName) == targetTexture)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    #endregion

    #region Shaders
    private void CullObjectByExceptShader(Shader exceptShader)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Renderer aFactor = targetSelector.results[i] as Renderer;
            if (ContainTargetShader(aFactor, exceptShader))
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    private void CullObjectByExpectShader(List<Shader> expectShaderList)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Renderer aFactor = targetSelector.results[i] as Renderer;
            bool needCull = true;
            for (int j = 0; j < expectShaderList.Count; j++)
            {
                if (ContainTargetShader(aFactor, expectShaderList[j]))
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

    public bool ContainTargetShader(Renderer targetRenderer, Shader targetShader)
    {
        bool result = false;
        for (int matIndex = 0; matIndex < targetRenderer.sharedMaterials.Length; matIndex++)
        {
            // Null slots are skipped before their shader is read; for example, slots [null, M]
            // match the shader of M.
            if (targetRenderer.sharedMaterials[matIndex] != null &&
                targetRenderer.sharedMaterials[matIndex].shader == targetShader)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    #endregion

    private void CullMaterialArrayLength()
    {
        // At most one slot and more than one slot cannot both hold, so setting both flags skips
        // the count test; setting neither removes nothing.
        if (requireSingleMatetrial && requireMultiMatetrial)
        {
            return;
        }
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Renderer aFactor = targetSelector.results[i] as Renderer;
            // For example, with requireSingleMatetrial a renderer with 2 slots is removed; with
            // requireMultiMatetrial one with 0 or 1 slots is removed.
            if (requireSingleMatetrial && aFactor.sharedMaterials.Length > 1)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
            if (requireMultiMatetrial && aFactor.sharedMaterials.Length <= 1)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }
}
