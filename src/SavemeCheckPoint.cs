/*
 * Holds a saved player state, position and rotation, and hides its view object when the scene
 * starts.
 */
using static BeltPlayer;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SavemeCheckPoint : MonoBehaviour
{
    public GameObject view;
    public PlayerState cacheState;
    public Vector3 cachePosition;
    public Vector3 cacheRotation;

    void Start()
    {
        if (view != null)
            view.SetActive(false);
    }
}
