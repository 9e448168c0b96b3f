using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif
public class AnimatorStatePreview : MonoBehaviour 
{
	public Animator targetAnimator;
	public List<string> stateList = new List<string>();
	public List<AnimationClip> animationClips = new List<AnimationClip>();
	public float crossfadeTime = 0.5f;
	public void PlayState(string stateName)
	{
		targetAnimator.Play (stateName);
	}
	public void CrossState (string stateName,float transitionDuration)
	{
		targetAnimator.CrossFade (stateName, transitionDuration);
	}
	public static List<T> GetSelectedTypeObject<T>() where T : UnityEngine.Object
	{
		List<T> result = new List<T>();
		#if UNITY_EDITOR
		for (int i = 0; i < Selection.assetGUIDs.Length; i++) 
		{
			string localPath = AssetDatabase.GUIDToAssetPath(Selection.assetGUIDs[i]);
			result.Add(AssetDatabase.LoadAssetAtPath<T>(localPath));
		}
		#endif
		return result;
	}
	static string GetFileName(string source)
	{
		if(source.LastIndexOf("/") != -1)
		{
			source = source.Substring(source.LastIndexOf("/") + 1);
		}
		else if(source.LastIndexOf("\\") != -1)
		{
			source = source.Substring(source.LastIndexOf("\\") + 1);
		}
		return source;
	}
}
