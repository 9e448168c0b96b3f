/*
 * Builds one Sequence timeline on target. It rises while rotating, then squashes on Y, and a
 * relative X move runs across the whole span. The sequence plays four times as a yoyo.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// These examples show how to creaete Sequences with DOTween
/// </summary>
public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        // DOTween's Sequences let you animate more complex movements, working like a timeline when you can
        // join or append Tweeners to make them animate all together or in a sequence (or both).
        // Here there's an example to a creating a simple Sequence
        Sequence sequence = DOTween.Sequence();
        sequence.Append(target.DOMoveY(2, 1)); // Go up
        sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1)); // At the same time, rotate
        sequence.Append(target.DOScaleY(.2f, 1)); // Then scale on Y
        // Duration is read after the two appends, so it is 2 seconds; inserting at 0 for that
        // length does not make the sequence longer.
        sequence.Insert(0, target.DOMoveX(4, sequence.Duration()).SetRelative()); // Right at the beginning, start animating on the X axis, for as much as the whole sequence duration
        // Four yoyo loops play forward, back, forward and back, so the target ends where it
        // started.
        sequence.SetLoops(4, LoopType.Yoyo); // Set the whole sequence to Yoyo, so that it will go back to the original position when finished
        // Other things you can do with Sequences:
        // - Append/Prepend/Insert other Sequences to them
        // - Change their timeScale or speedBased parameters
        // - Add a Callback to one of their specific times, even during the Sequence execution, and more.
        // More about Sequences: http://dotween.demigiant.com/documentation.php#sequences
    }
}
