/*
 * Fades a full-screen texture in, loads a named scene once the texture is fully opaque, then fades
 * it back out and destroys itself. StartChange instantiates one "changer" prefab that survives
 * scene loads. Update moves the alpha using real elapsed time, and OnGUI draws it. Before each
 * load, the current scene's name is saved in lastSceneName.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour
{
    static public string lastSceneName = string.Empty;
    public Texture image;
    public float nowalpha = 0;
    public float addtime = 5;
    public bool isOut = true;
    public  string loadName = string.Empty;
    double lastTime = 0;
    static GameObject changer = null;
    // Use this for initialization
    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        // Uses realtimeSinceStartup, so the fade continues even when Time.timeScale is zero; with
        // addtime 5, a 0.1 s frame adds 0.5 alpha.
        float sec = Time.realtimeSinceStartup - (float)lastTime;
        if (isOut)
        {
            nowalpha += sec * addtime;
            if (nowalpha >= 1)
            {
                nowalpha = 1;
                isOut = false;

                lastSceneName = Application.loadedLevelName;

                DG.Tweening.DOTween.Clear(false);
                Application.LoadLevel(loadName);
            }
        }
        else
        {
            nowalpha -= sec * addtime;
            if (nowalpha <= 0)
            {
                GameObject.Destroy(this.gameObject);
            }
        }
        lastTime = Time.realtimeSinceStartup;
    }

    public void OnGUI()
    {
        GUI.depth = 0;
        Color col = GUI.color;
        GUI.color = new Color(1, 1, 1, nowalpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), image);
        GUI.color = col;
    }


    
    public static void StartChange(string scenename, float caddtime = 2)
    {
        // While an instance exists, further calls are ignored, so their scene name and speed are
        // dropped.
        if (changer == null)
        {
            changer = GameObject.Instantiate(Resources.Load("changer")) as GameObject;
            GameObject.DontDestroyOnLoad(changer);
            changer.GetComponent<ChangeScene>().addtime = caddtime;
            changer.GetComponent<ChangeScene>().loadName = scenename;
            changer.name = "changer";
        }
    }
}
