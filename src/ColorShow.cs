/*
 * Runs in edit mode and copies a Text's colour into currentMax every frame. The formatted value of
 * currentMax can be appended to the text line by line, and its colour collected in colorList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
[ExecuteInEditMode]
public class ColorShow : MonoBehaviour {
	public Text targetText;
	public Color32 targetColor;
	public ColorValue currentMax = new ColorValue();
	public List<ColorValue> colorList = new List<ColorValue>();
	void Reset()
	{
		targetText = GetComponent<Text> ();
	}
	void Start () {
	
	}
	void Update () {
		if (targetText != null)

			targetColor = targetText.color;
		currentMax.SetColor(targetColor);
	}
	public void AddColorValueStringToText()
	{
		// A newline is added only when text already exists, so the first value has no leading
		// blank line.
		if (targetText.text != null) {
			if (!string.IsNullOrEmpty (targetText.text)) {
				targetText.text += "\n";
			}
			targetText.text += currentMax.value;
		}
		AddColorToList ();
	}
	public void AddColorToList()
	{
		colorList.Add(new ColorValue(currentMax.color));
	}
	public void ClearText()
	{
		if (targetText.text != null) {
			targetText.text = string.Empty;
		}
	}
}
[System.Serializable]
public class ColorValue 
{
	public Color32 color=Color.white;
	public string value=string.Empty;
	public ColorValue()
	{
		SetColor(Color.white);
	} 
	public ColorValue(Color32 targetColor)
	{
		SetColor(targetColor);
	}
	public void SetColor(Color32 targetColor)
	{
		color = targetColor;
		// For white, RGBA(255, 255, 255, 255) loses its prefix and closing bracket, leaving 255,
		// 255, 255, 255.
		value = color.ToString ().Substring (5);
		value= value.Substring(0,value.Length -1);
	}
}
