using UnityEngine;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;


public class ClickEventSound : MonoBehaviour, IPointerClickHandler
{
    public string soundType = string.Empty;
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MasterAudio.PlaySound(soundType);
    }
}
