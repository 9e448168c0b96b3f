/*
 * Starts two endless yoyo tweens that move each cube by (-2, 2, 0) from where it stands and back
 * again, one through the DOMove shortcut and one through DOTween.To with a getter and setter. Both
 * tweens produce the same motion.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// These examples show the most basic animations you can achieve with DOTween
/// </summary>
public class Basics : MonoBehaviour
{
    /// <summary>
    /// Both must be assigned in the inspector, or Start throws before any tween starts.
    /// </summary>
    public Transform cubeA, cubeB;

    /// <summary>
    /// Init runs before any tween is created, so its settings apply to both tweens below.
    /// </summary>
    void Start()
    {
        // DOTween settings ----------------------------
        // Initialize DOTween with these options:
        // - recycle all Tweens by default: false
        // - safe mode: true
        // - LogBehaviour.ErrorsOnly (log only errors)
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        // More about Settings: http://dotween.demigiant.com/documentation.php?
        // ---------------------------------------------

        // Basic ANIMATION --------------------

        // Startup a simple animation on a moving cube using default settings (duration: 1 second, easeType: EaseOutQuad)
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        // Makes a cube move to position -2,2,0 using the DOMove shortcut,
        // switches it to relative and sets it to Yoyo mode (meaning that it will go back to the original position when finished),
        // using infinite loops

        // Same as above, but where we create a Tweener instead of using DO shortcuts:
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        // Basically, instead of using the shortcut we use directly the DOTween.To shortcut
        // It's the same as doing "cubeB.DOMove(new Vector3(-2, 2, 0), 1)", but the DOTween.To accepts
        // any float or Vector used as reference to tween any value you want, of any component or object
        // More about the DO shortcuts: http://dotween.demigiant.com/getstarted.php
    }
}
