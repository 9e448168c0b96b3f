/*
 * Holds only a header Text reference for one level page.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPage : MonoBehaviour {
    public Text pageHeader;

}
