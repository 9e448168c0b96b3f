/*
 * Statically batches this object's hierarchy once, in Awake or Start depending on batchInAwake,
 * either immediately or after a delay.
 */
using UnityEngine;
public class BatchScene : MonoBehaviour 
{
	public bool batchInAwake;
	public float delayTime = -1;
	void Awake()
	{
		if (batchInAwake) {
			BatchSceneMeshFilter (delayTime);
		}
	}
	void Start()
	{
		if ( ! batchInAwake) {
			BatchSceneMeshFilter (delayTime);
		}
	}
	public void BatchSceneMeshFilter(float delayTime)
	{
		// The default of -1, or zero, combines at once.
		if (delayTime > 0) {
			Invoke ("BatchSceneMeshFilter",delayTime);
		}
		else
		{

			BatchSceneMeshFilter ();
		}
	}
	public void BatchSceneMeshFilter()
	{
			StaticBatchingUtility.Combine(gameObject);
	}
}
