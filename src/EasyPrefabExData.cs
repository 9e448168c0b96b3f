/*
 * Saves and restores a component's field values as name/type/string triples. Subclasses override
 * GetExData to clear dataList and refill it through RegisterValue or RegisterListValue, which
 * record the runtime type name and an invariant-culture string. SetExData looks each entry up as a
 * public field by name and parses the string back according to the recorded type. Lists are stored
 * comma-joined, with "List." prefixed to the element type name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Globalization;
[Serializable]
public class EasyPrefabsStringData 
{
	public string Name;
	public string type;
	public string value;
	public override string ToString()
	{
		return "("+Name+","+type+", "+value+")";
	}
}

public class EasyPrefabExData : MonoBehaviour {

	[HideInInspector]
	public List<EasyPrefabsStringData> dataList = new List<EasyPrefabsStringData> ();
	public virtual void GetExData()
	{
		dataList.Clear ();
	}
	
	public virtual void SetExData(List<EasyPrefabsStringData> list)
	{
		for (int i = 0; i < list.Count; i++) 
		{
			try
			{
				// GetField with only a name finds public fields only; a missing field is logged
				// and skipped.
				FieldInfo finfo = this.GetType().GetField(list[i].Name);
				if(finfo!=null)
				{
					// Unrecognised type names leave the field unchanged. A parse or assignment
					// failure is caught and logged, so later entries are still applied.
					if(list[i].type=="System.Boolean")
					{
						finfo.SetValue(this,bool.Parse( list[i].value));
					}
					else if(list[i].type=="System.Single")
					{
						// Floats parse with invariant culture to match RegisterValue; bool and int
						// use the current culture.
						finfo.SetValue(this, float.Parse(list[i].value, CultureInfo.InvariantCulture));
					}
					else if(list[i].type=="System.Int32")
					{
						finfo.SetValue(this, int.Parse(list[i].value));
					}
					else if(list[i].type=="System.String")
					{
						finfo.SetValue(this, list[i].value);
					}
					else if(list[i].type=="List.System.Boolean")
					{
						finfo.SetValue(this, StringToList(list[i].value,bool.Parse));
					}
					else if(list[i].type=="List.System.Single")
					{
						finfo.SetValue(this, StringToList(list[i].value,s => float.Parse(s, CultureInfo.InvariantCulture)));
					}
					else if(list[i].type=="List.System.Int32")
					{
						finfo.SetValue(this, StringToList(list[i].value,int.Parse));
					}
				}
				else
				{
					Debug.Log(this.gameObject.name+" didn't have a field :("+list[i].Name+")",this.gameObject);
				}
			}
			catch(Exception)
			{
				Debug.LogError(this.gameObject.name+" -> Field Name "+list[i].Name+ " Set Value Error  -> type "+list[i].type+" ->value  "+list[i].value,this.gameObject);
			}
		}
	}
	public static EnumType GetEnumValue<EnumType>(string enumTypeValueString)
	{
		
		// If parsing fails, the error is logged and default(EnumType), the enum's zero value, is
		// returned.
		EnumType eType = default(EnumType);
		try
		{
			eType = (EnumType)System.Enum.Parse(typeof(EnumType), enumTypeValueString);
		}
		catch(Exception e)
		{
			Debug.LogError("Parse Error:"+e.Message);
		}
		return eType;
	}
	public void RegisterValue<T>(T addValue , string variable) 
	{
		EasyPrefabsStringData esd = new EasyPrefabsStringData ();
		esd.Name = variable;
		// Uses the runtime type's full name, so it matches SetExData's cases; a float gives
		// "System.Single".
		esd.type = addValue.GetType ().FullName;
		esd.value = Convert.ToString (addValue, CultureInfo.InvariantCulture);
		dataList.Add (esd);
	}
	public void RegisterListValue<T>(List<T> addValue , string variable) 
	{
		EasyPrefabsStringData esd = new EasyPrefabsStringData ();
		esd.Name = variable;
		esd.type = "List."+(typeof(T)).FullName;
		
		esd.value = ListToString(addValue);
		
		dataList.Add (esd);
	}
	
	public static string ListToString<T>(List<T> list)
	{
		string value = string.Empty;
		for (int i = 0; i < list.Count; i++) {
			// For example, [1.5, 2] becomes "1.5,2", and an empty list becomes an empty string.
			value+=Convert.ToString(list[i], CultureInfo.InvariantCulture);
			if(i!=list.Count-1)
			{
				value+=",";
			}
		}
		return value;
	}
	public static List<T> StringToList<T>(string value , ParseMethod<T> typeParse)
	{
		List<T> list = new List<T> ();
		// A null or empty string yields an empty list; each piece is trimmed before parsing.
		if (!string.IsNullOrEmpty (value)) {
			string[] ss = value.Split (',');
			for (int i = 0; i < ss.Length; i++) {
				list.Add(typeParse(ss[i].Trim()));
			}
		}
		return list;
	}
	public delegate T ParseMethod<T> (string str);
}
