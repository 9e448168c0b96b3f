/*
 * Lets code find a scene transform by a PositionType tag. Each instance joins a static list while
 * it is enabled and leaves it when disabled, and lookups scan that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinalPosition : MonoBehaviour
{
    public enum PositionType
    {
        Money ,
        Gold ,
        Hp , 
        LevelTime, 
        ChallengeTime,
        Score,
        Bullet , 
        Gun , 
        None,
        Oil,
        FWindow,
        CheckPoints,
        Skin,

    }
    public PositionType positionType;
    /// <summary>
    /// Shared by all instances and only holds enabled ones, so disabled objects are never returned.
    /// </summary>
    private static List< FinalPosition > positionList = new List<FinalPosition>();

    static void AddToList( FinalPosition target)
    {
        if ( !positionList.Contains(target))
        {
            positionList.Add(target);
        }
    }
    static void RemoveFromList(FinalPosition target)
    {
        if (positionList.Contains(target))
        {
            positionList.Remove(target);
        }
    }
    /// <summary>
    /// Scans from the end, so among several enabled instances of the same type, the one registered
    /// most recently wins. It returns null when none matches.
    /// </summary>
    public static FinalPosition GetFinalPosition( PositionType positionType )
    {
        for ( int i = positionList.Count - 1 ; i > -1 ; i-- )
        {
            if ( positionList[i] != null && positionList[i].positionType == positionType )
            {
                return positionList[i];
            }
        }
        return null;
    }
    public static Transform GetFWindow()
    {
        FinalPosition fWindow = GetFinalPosition(PositionType.FWindow);
        // Falls back to a scene object named "FWindow" when no FWindow position is registered.
        return fWindow != null ? fWindow.transform : GameObject.Find("FWindow").transform;
    }
    void OnEnable()
    {
        AddToList(this);
    }
    void OnDisable()
    {
         RemoveFromList(this);
    }
}
