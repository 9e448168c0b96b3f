/*
 * The game's time scale. scale drives Time.timeScale (0 pauses the game; callers then use
 * unscaled time). FreezeTime/UnFreezeTime let an object such as an open dialog stop time: time
 * stays frozen while any freezing object is registered (a destroyed one lets go), and the scale
 * set in the meantime applies when the last one lets go. IsTimeFreeze: time stands still now.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TimeManager
{
    private static List<GameObject> freezeObjects = new List<GameObject>();
    private static bool inFreeze = false;
    private static float scaleAfterFreeze = 1f;

    public static float scale
    {
        get
        {
            CheckFreezeObjects();
            return Time.timeScale;
        }
        set
        {
            CheckFreezeObjects();
            if (inFreeze)
            {
                scaleAfterFreeze = value;
            }
            else
            {
                Time.timeScale = value;
            }
        }
    }

    public static bool IsTimeFreeze
    {
        get { return scale == 0; }
    }

    public static void FreezeTime(GameObject target)
    {
        CheckFreezeObjects();
        if (!inFreeze)
        {
            inFreeze = true;
            scaleAfterFreeze = Time.timeScale;
        }
        if (!freezeObjects.Contains(target))
        {
            freezeObjects.Add(target);
        }
        Time.timeScale = 0;
    }

    public static void UnFreezeTime(GameObject target)
    {
        freezeObjects.Remove(target);
        CheckFreezeObjects();
    }

    private static void CheckFreezeObjects()
    {
        freezeObjects.RemoveAll(item => item == null);
        if (inFreeze && freezeObjects.Count == 0)
        {
            inFreeze = false;
            // a time scale set by someone else since then is kept
            if (Time.timeScale == 0)
            {
                Time.timeScale = scaleAfterFreeze;
            }
        }
    }
}
