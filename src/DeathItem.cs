using UnityEngine;

public class DeathItem : MonoBehaviour
{
    public string soundEffect = "DeathItem";
    public bool PlaySoundEffect()
    {
        SoundSetting.PlaySound(soundEffect);
        return string.IsNullOrEmpty(soundEffect);
    }
}
