/*
 * Each frame, shows one of two objects depending on the promotion flag. While the promoted object
 * is active, it plays a UI animation once each timeDuration seconds of unscaled time. The timer
 * resets when the animation ends, and that end also starts a shake tween.
 */
using UnityEngine;
using milaTor.Widget;
using UnityEngine.Events;
using PromotSystem;

public class MoreGameAnimation : MonoBehaviour
{
    public bool hasPromote;
    public GameObject hasObject;
    public GameObject noObject;
    public float timeDuration;
    public UiAnimation yoAnimation;

    private float timer;
    private bool isPlaying;

    // Use this for initialization
    void Start()
    {
        // Starting at the duration makes the first play happen on the first active frame, since
        // any positive delta pushes the timer past it.
        timer = timeDuration;
    }

    // Update is called once per frame
    void Update()
    {
        hasObject.SetActive(PromotSystemManagers.Instance().enablePromot);
        noObject.SetActive(!PromotSystemManagers.Instance().enablePromot);

        if (hasObject.activeInHierarchy || hasObject.activeSelf)
        {
            // The timer keeps counting during playback; only EndPlayAnimation resets it.
            timer += Time.unscaledDeltaTime;
            if (!isPlaying && timer > timeDuration)
            {
                isPlaying = true;
                yoAnimation.PlayOnce(EndPlayAnimation, true);
            }
        }
    }

    public void EndPlayAnimation()
    {
        timer = 0.0f;
        isPlaying = false;
        UITween.ShowTween("yojoShake", true);
    }
}
