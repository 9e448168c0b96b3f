/*
 * Stores a source texture and a chosen colour channel or HSV component.
 */
using UnityEngine;


public class ColorTexturePicker : MonoBehaviour 
{
	public Texture2D sourceTexture;
	public ChanelMask targetMask;
	public enum ChanelMask
	{
		R,G,B,A,Hue,Saturation,Value
	}
}
