/*
 * Keeps the first player object across scene loads. When SaveAndLoad reports a load, it places the
 * player and camera from the saved coords and restores the facing direction. snapScreen captures a
 * centered 410 by 90 crop of the main camera into the static screenshot that SLControl saves.
 */
using UnityEngine;

public class PlayerTracker : MonoBehaviour {

    public static PlayerTracker _pt;
    public static Texture2D screenshot;
    private RenderTexture rt;
    private bool Takeshot;

    void Awake()
    {
        if (_pt == null) {
            _pt = this;
            DontDestroyOnLoad(gameObject);
            SaveAndLoad.destroyAdd(gameObject);
        }else if (_pt != null){
            Destroy(this.gameObject);
        }
    }

	void Start()
	{
		if (SLControl._SL != null) {
			if(SLControl._SL._SaveandLoad.getLoading() == true)
			{
				
				this.gameObject.transform.position = SaveAndLoad.coords;
				// z is set after the player has moved, so only the camera gets depth -8.2 and the
				// player keeps the saved z.
				SaveAndLoad.coords.z = -8.2f;
				CameraTracker._CT.transform.position = SaveAndLoad.coords;

				PlayerAnimation._animator.setDirectionBool(SaveAndLoad.direction);
			}
		}
	}

    public void snapScreen()
    {
        Camera _c = MainCamPref._mcp.mainc;
        // The camera renders off-screen at full screen size into rt, which is also made active so
        // that ReadPixels reads from it.
        rt = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
        RenderTexture.active = rt;
        _c.targetTexture = rt;

        _c.Render();
        screenshot = new Texture2D(410, 90, TextureFormat.ARGB32, false);       

        // These offsets center the crop: at 1920 by 1080, x = 960 - 205 = 755 and y = 540 - 45 =
        // 495.
        float x = (Screen.width / 2) - (410f / 2);
        float y = (Screen.height / 2) - (90f / 2);

        screenshot.ReadPixels(new Rect(x, y, 410, 90), 0, 0, false);
        screenshot.Apply();

        // Rendering returns to the screen and rt is freed, while screenshot keeps its pixels until
        // the next snap.
        RenderTexture.active = null;
        _c.targetTexture = null;
        Destroy(rt);
    }
}
