using UnityEngine;
using UnityEngine.UI;

public class ONOFF : MonoBehaviour {
	public Image on;
	public Image off;
	Toggle toggle;
	// Use this for initialization
	void Start () {
		toggle = GetComponent<Toggle>();
		SetState(toggle.isOn);
		toggle.onValueChanged.AddListener(SetState);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SetState(bool isOn){
		UnlockTypePanel.ToggleOjectActive(on,isOn);
		UnlockTypePanel.ToggleOjectActive(off,!isOn);
	}
}
