using UnityEngine;

public class SkyBoxRotationControl : MonoBehaviour
{
    /// <summary>
    /// 自動偵測renderSetting中的Skybox
    /// </summary>
    public bool detectRenderSettingSkybox;
    /// <summary>
    /// 目前要旋轉的Skybox
    /// </summary>
    public Material skybox;
    /// <summary>
    /// 目前旋轉值
    /// </summary>
    public float currentValue;
    /// <summary>
    /// 旋轉速度
    /// </summary>
    public float speed = 0.5F;
    /// <summary>
    /// 場景結束,離開時 skybox的_Rotation回歸以前的值
    /// </summary>
    public float oldValue = -1;//save skybox old rotation

    void Update()
    {
        if (detectRenderSettingSkybox)
        {
            ChangeSkyBox(RenderSettings.skybox);
        }
        UpdateSkypboxRotation();
    }
    /// <summary>
    /// 更新Skybox旋轉值
    /// </summary>
    public void UpdateSkypboxRotation()
    {
        if (skybox != null)
        {
            if (oldValue < 0)
            {
                oldValue = skybox.GetFloat("_Rotation");
                currentValue = oldValue;
            }
            currentValue += speed * Time.deltaTime;
            currentValue = Mathf.Repeat(currentValue, 360);
            skybox.SetFloat("_Rotation", currentValue);
        }
    }
    public void OnDestroy()
    {
        if (skybox)//if skybox is in asset:, set skybox rotation to old rotation
            skybox.SetFloat("_Rotation", oldValue);
    }
    /// <summary>
    /// 當計測到SkyBox值改放,改變SkyBox旋轉值
    /// </summary>
    /// <param name="targetSkyBox"></param>
    public void ChangeSkyBox(Material targetSkyBox)
    {
        if (targetSkyBox != this.skybox)
        {
            if (this.skybox != null)
            {
                this.skybox.SetFloat("_Rotation", oldValue);
            }
            this.oldValue = -1;
            this.skybox = targetSkyBox;
        }
    }
}
