/*
 * Makes the attached camera orthographic at half the target height and centres it on the target
 * area, so one world unit maps to one target pixel; the size is also exposed statically.
 */
using UnityEngine;

// 在編輯器下執行
[ExecuteInEditMode]
public class OrthoCameraSetter : MonoBehaviour
{

	public int targetWidth  = 1024;
	public int targetHeight = 768;
	Camera camera;
    static Vector2 screenSize_;
    public static Vector2 screenSize {
      get{
        return screenSize_;
      }
    }

    Transform transform;
	void Start()
	{
        screenSize_ = new Vector2 (targetWidth, targetHeight);

        Vector2 screenSize = OrthoCameraSetter.screenSize;
        camera = gameObject.GetComponent<Camera>();
		// 使用正交投影
		camera.orthographic = true;
        camera.far = 10000;
        camera.orthographicSize = screenSize.y / 2;
		transform = base.transform;
		// Placed back along z so that content near z = 0 lies between the camera and its far plane
		// of 10000.
		transform.position = new Vector3( screenSize.x / 2, screenSize.y / 2 , -1500);
	}

}
