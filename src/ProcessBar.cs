/*
 * Drives a progress display from one value between 0 and 1. Fill snaps the value to a step and
 * stores it as the target. FreshProcess then moves the shown value toward that target by lerp or
 * by a fixed rate, and ShowProcess maps it onto every indicator that is assigned. Static Fill
 * overloads apply one value to a single bar, an array or a list, skipping nulls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ProcessBar : MonoBehaviour
{
    [Range(0, 1)]
    [SerializeField]
    private float targetProcess ;
    public bool withoutTween = false;
    public float tweenMoveSpeed = 100;
    /// <summary>
    /// Fill snaps values to multiples of this step. A value of zero or below is reset to 0.001
    /// before it is used.
    /// </summary>
    public float unit = 0.001f ;
    public bool useLerp = false;
    [SerializeField]
    private float currentProces = -1;

    public void Fill( float value)
    {
        if ( unit  <= 0 )
        {
            unit = 0.001f;
        }
        // e.g. value 0.12345 with unit 0.001: RoundToInt(123.45) is 123, giving 0.123.
        targetProcess = unit * Mathf.RoundToInt(value / unit);
        FreshProcess();
    }
    public Image slotImage;
    public Vector2 fillAcountRange = new Vector2(0, 1);

    public Transform positionIndicator;
    public Vector3 startPosition;
    public Vector3 endPosition;

    public Transform rotationIndicator;
    public Vector3 startEuler;
    public Vector3 endEuler;

    public Transform scaleIndicator;
    public Vector3 startScale;
    public Vector3 endScale;

    public Image colorIndication;
    public Color startColor;
    public Color endColor;
    public CanvasGroup canvasGroupAlphaIndication;
    public Vector2 alphaValues = new Vector2(0, 1);
    public void Update()
    {

        // With tweening on, this refreshes every frame. With it off, it refreshes only when the
        // target has changed without a Fill call, such as from the inspector.
        if ( !withoutTween || currentProces != targetProcess )
        {
            FreshProcess();
        }
    }

    public void FreshProcess()
    {
        // Outside play mode, and with tweening off, the target is shown immediately.
        if ( currentProces < 0 || withoutTween == true || Application.isPlaying == false )
        {
            currentProces = targetProcess;
        }
        else
        {
            // Lerp closes a fraction of the remaining gap each frame and slows near the end.
            // MoveTowards moves at tweenMoveSpeed per second of unscaled time, so the default 100
            // covers any 0–1 change within a typical frame.
            if ( useLerp)
                currentProces = Mathf.Lerp(currentProces, targetProcess, tweenMoveSpeed * Time.unscaledDeltaTime);
            else
                currentProces = Mathf.MoveTowards(currentProces, targetProcess, tweenMoveSpeed * Time.unscaledDeltaTime);
        }
        ShowProcess(currentProces);
    }
    /// <summary>
    /// value runs from 0 to 1 and is mapped between each indicator's start and end. Unassigned
    /// indicators are skipped.
    /// </summary>
    public void ShowProcess(float value)
    {
        if ( slotImage != null )
        {
            // The fill is remapped into fillAcountRange, e.g. range (0, 0.5) at value 0.5 gives a
            // fill of 0.25.
            slotImage.fillAmount = Mathf.Lerp(fillAcountRange.x ,fillAcountRange.y , value);
        }
        if ( positionIndicator != null )
        {
            positionIndicator.localPosition = Vector3.Lerp(startPosition, endPosition, value);
        }
        if ( rotationIndicator != null )
        {
            rotationIndicator.localEulerAngles = Vector3.Lerp(startEuler, endEuler, value);
        }
        if ( scaleIndicator != null )
        {
            scaleIndicator.localScale = Vector3.Lerp(startScale, endScale, value);
        }
        if ( canvasGroupAlphaIndication != null )
        {
            canvasGroupAlphaIndication.alpha = Mathf.Lerp(alphaValues.x, alphaValues.y, value);
        }
        if ( colorIndication != null )
        {
            colorIndication.color = Color.Lerp(startColor, endColor, value);
        }
    }

    public static void Fill( ProcessBar item , float value)
    {
        if ( item == null )
        {
            return;
        }
        item.Fill(value);
    }

    public static void Fill( ProcessBar[] list , float value)
    {
        if ( list == null || list.Length == 0 )
        {
            return;
        }
        for ( int i = 0 ; i < list.Length ; i++ )
        {
            Fill(list[i] , value);
        }
    }
    public static void Fill(List< ProcessBar > list , float value )
    {
        if ( list == null || list.Count == 0 )
        {
            return;
        }
        // The list is copied to an array and goes through the array overload, which skips null
        // entries.
        Fill(list.ToArray() , value);
    }
}
