/*
 * Shows one numeric property as text labels and optional progress bars for its current, target and
 * maximum states, with each bar filled as a fraction of fullValue. Each text is built from
 * headerStr, the formatted value and trailStr. The instance Fill overloads build on each other:
 * the max overload stores the max and calls the target overload, and that one calls the
 * current-only overload in its plain branch. Static overloads apply one fullValue or one fill call
 * to a list or array of displayers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropertyDisplayer : MonoBehaviour
{
	[SerializeField]
	private string _trailStr;

	[Header("Max State")]
	public float maxValue;
	public Text maxInfoText;
	public ProcessBar max;

	[Header("Target State")]
	public float targetValue;
	public Text targetInfoText;
	public ProcessBar target;

	[Header("Current State")]
	public float currentValue;
	public Text currentInfoText;
	public ProcessBar current;

	[Header("Property State Color")]
	public bool autoChageStateColor;
	public float fullValue = 1f;
	public string headerStr = string.Empty;
	public string valueStringForamt = "D1";
	public Color increaseStateColor = Color.green;
	public Color decreaseStateColor = Color.red;
	public List<Graphic> targetValueGraphics = new List<Graphic>();

	/// <summary>
	/// When the stored trail contains "{0}", fullValue is inserted in the same number format.
	/// Example: trail "/{0}", fullValue 100 and format "D1" give "/100".
	/// </summary>
	public string trailStr
	{
		get
		{
			if (_trailStr.Contains("{0}"))
			{
				return string.Format(_trailStr, ValueToStringWithFormatCheck(fullValue, valueStringForamt));
			}
			return _trailStr;
		}
		set
		{
			_trailStr = value;
		}
	}

	public void SetTargetColor(Color color)
	{
		for (int i = 0; i < targetValueGraphics.Count; i++)
		{
			targetValueGraphics[i].color = color;
		}
	}

	/// <summary>
	/// Stores the value, updates the current label and fills the current bar with value /
	/// fullValue. This is float division, so a zero fullValue does not throw; the bar gets infinity
	/// or NaN instead.
	/// </summary>
	public void Fill(float currentValue)
	{
		this.currentValue = currentValue;
		FillInfoValue(currentInfoText, currentValue);
		Fill(current, currentValue / fullValue);
	}

	public void Fill(float currentValue, float targetValue)
	{
		this.targetValue = targetValue;
		// With auto colouring on and target not above current, as when a stat drops, the bars swap
		// roles and the target bar shows the larger value. Example: current 80, target 50,
		// fullValue 100 gives a current bar of 0.5 and a target bar of 0.8, while each label still
		// shows its own number. Equal values take this branch too.
		if (targetValue > currentValue || !autoChageStateColor)
		{
			Fill(currentValue);
			FillInfoValue(targetInfoText, targetValue);
			Fill(target, targetValue / fullValue);
		}
		else
		{
			// Unlike the first branch, this path does not store currentValue in the field.
			FillInfoValue(currentInfoText, currentValue);
			FillInfoValue(targetInfoText, targetValue);
			Fill(current, targetValue / fullValue);
			Fill(target, currentValue / fullValue);
		}
		if (autoChageStateColor)
		{
			// Uses >=, so equal values get the increase colour. In the 80/50 example the decrease
			// colour is used.
			SetTargetColor(targetValue >= currentValue ? increaseStateColor : decreaseStateColor);
		}
	}

	public void Fill(float currentValue, float targetValue, float maxValue)
	{
		this.maxValue = maxValue;
		Fill(currentValue, targetValue);
		Fill(max, maxValue / fullValue);
		FillInfoValue(maxInfoText, maxValue);
	}

	public void FillInfoValue(Text text, float value)
	{
		if (text != null)
		{
			text.text = headerStr + ValueToStringWithFormatCheck(value, valueStringForamt) + trailStr;
		}
	}

	/// <summary>
	/// The "D" number format is valid only for integer types, so such formats are applied to the
	/// value truncated to an int. Example: 3.7 with "D1" gives "3". A null or empty format falls
	/// back to the default float ToString.
	/// </summary>
	public static string ValueToStringWithFormatCheck(float value, string valueFormat)
	{
		string result = string.Empty;
		if (!string.IsNullOrEmpty(valueFormat))
		{
			if (RequireIntFormat(valueFormat))
			{
				result = ((int)value).ToString(valueFormat);
			}
			else
			{
				result = value.ToString(valueFormat);
			}
		}
		else
		{
			result = value.ToString();
		}
		return result;
	}

	public static bool RequireIntFormat(string valueFormat)
	{
		// Matches a D or d anywhere in the format string, not only as its first character.
		return valueFormat.Contains("D") || valueFormat.Contains("d");
	}

	private void Fill(ProcessBar bar, float value)
	{
		if (bar != null)
		{
			bar.Fill(value);
		}
	}

	/// <summary>
	/// A null or empty list does nothing. Otherwise the list is copied to an array and the array
	/// overload does the work.
	/// </summary>
	public static void SetFullValue(List<PropertyDisplayer> displayer, float fullValue)
	{
		if (displayer == null || displayer.Count == 0)
		{
			return;
		}
		SetFullValue(displayer.ToArray(), fullValue);
	}

	public static void SetFullValue(PropertyDisplayer[] displayer, float fullValue)
	{
		if (displayer == null || displayer.Length == 0)
		{
			return;
		}
		for (int i = 0; i < displayer.Length; i++)
		{
			displayer[i].fullValue = fullValue;
		}
	}

	public static void Fill(List<PropertyDisplayer> displayer, float currentValue)
	{
		if (displayer == null || displayer.Count == 0)
		{
			return;
		}
		Fill(displayer.ToArray(), currentValue);
	}

	/// <summary>
	/// A null element is skipped and logged with its index and Time.time, and the loop continues
	/// with the rest.
	/// </summary>
	public static void Fill(PropertyDisplayer[] displayer, float currentValue)
	{
		if (displayer == null || displayer.Length == 0)
		{
			return;
		}
		for (int i = 0; i < displayer.Length; i++)
		{
			if (displayer[i] != null)
			{
				displayer[i].Fill(currentValue);
			}
			else
			{
				Debug.LogError("Null Element Index " + i + " --> Time " + Time.time);
			}
		}
	}

	public static void Fill(List<PropertyDisplayer> displayer, float currentValue, float targetValue)
	{
		if (displayer == null || displayer.Count == 0)
		{
			return;
		}
		Fill(displayer.ToArray(), currentValue, targetValue);
	}

	public static void Fill(PropertyDisplayer[] displayer, float currentValue, float targetValue)
	{
		if (displayer == null || displayer.Length == 0)
		{
			return;
		}
		for (int i = 0; i < displayer.Length; i++)
		{
			if (displayer[i] != null)
			{
				displayer[i].Fill(currentValue, targetValue);
			}
			else
			{
				Debug.LogError("Null Element Index " + i + " --> Time " + Time.time);
			}
		}
	}

	public static void Fill(List<PropertyDisplayer> displayer, float currentValue, float targetValue, float maxValue)
	{
		if (displayer == null || displayer.Count == 0)
		{
			return;
		}
		Fill(displayer.ToArray(), currentValue, targetValue, maxValue);
	}

	public static void Fill(PropertyDisplayer[] displayer, float currentValue, float targetValue, float maxValue)
	{
		if (displayer == null || displayer.Length == 0)
		{
			return;
		}
		for (int i = 0; i < displayer.Length; i++)
		{
			if (displayer[i] != null)
			{
				displayer[i].Fill(currentValue, targetValue, maxValue);
			}
			else
			{
				Debug.LogError("Null Element Index " + i + " --> Time " + Time.time);
			}
		}
	}
}
