using UnityEngine;

public class DeathItem : MonoBehaviour
{
    public string soundEffect = "DeathItem";
    // Returns true when the item has no sound of its own, so that LevelFail plays the level's fail sound instead.
    public bool PlaySoundEffect()
    {
        SoundSetting.PlaySound(soundEffect);
        return string.IsNullOrEmpty(soundEffect);
    }
}
