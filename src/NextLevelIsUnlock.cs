/*
 * Each marker adds itself to a shared static list on Start and stays active only while Main allows
 * skipping. CheckShowSkipButton rechecks every listed marker and drops the destroyed ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class NextLevelIsUnlock : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        items.Add(this);
        CheckShow();
    }
    static List<NextLevelIsUnlock> items = new List<NextLevelIsUnlock>();
    [ContextMenu("CheckShow")]
    public void CheckShow()
    {
        bool nextlevelunlock = Main.CanSkipToNextLevel();
        // A hidden marker stays in the list, so a later recheck can show it again.
        gameObject.SetActive(nextlevelunlock);

    }

    public static void CheckShowSkipButton()
    {
        
        for (var i = 0; i < items.Count; i++)
        {

            if (items[i] != null)
            {
                items[i].CheckShow();
            }
            else
            {
                // Step i back so the entry that shifted into this slot is still checked.
                items.RemoveAt(i); i--;
            }

        }
    }


}
