/*
 * Avatar ids from 1 to 6 are served from a static sprite cache shared by every instance. The cache
 * is filled from the avatar asset bundle, either all at once by PreloadSummonerPic or one slot at
 * a time by LoadSummonerPic, which then sets the sprite. Id 0 goes through ShowPic and LoadPic,
 * which read a locally cached picture file if one is present; otherwise they download the picture,
 * crop it to the frame's height-to-width ratio and save it. When showing the local player, Update
 * rechecks the player's avatar id every frame and reloads on change.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a bundled face sprite chosen by avatar id 1 to 6, or the player's profile picture for id 0
/// from the picture server (setting AVATAR_HOST).
/// Either one is fitted to a w by h frame.
/// </summary>
public class UserAvatar : GameListItem 
{
    public string strUrl = string.Empty;
    /// <summary>
    /// The host comes from the AVATAR_HOST environment variable, with a local default when it is
    /// unset.
    /// </summary>
    static string s_strPicHost = System.Environment.GetEnvironmentVariable("AVATAR_HOST") ?? "http://127.0.0.1:8642/";
    static int w = 352;
    static int h = 259;
    Sprite m_sprDefault;

    public bool m_bShowSelf = true;
    float fRatio = 1.0f;
    public int m_avatarId = 1;
    internal static bool m_bInitAvatar = false;
    static Sprite[] m_arrSpritePicUse;
    static bool m_bPrepareDone = false;

	void Start () 
    {
        if (m_sprDefault == null)
        {
            m_sprDefault = GetComponent<SpriteRenderer>().sprite;
            // fRatio is h/w, about 0.736, and is set only while no default sprite has been stored.
            fRatio = (float)h / (float)w;
        }

        if(m_bShowSelf)
        {
            m_avatarId = GamePlay.data.Player.AVATARID;
        }

        if (m_avatarId == 0)
        {
            ShowPic();
        }
        else
        {
            // When the bundle loader is not ready, Start shows nothing for a bundled id.
            if (ABLoader.IsReady())
            {
                ShowSummonerPic();
            }
        }
	}
    public void ShowSummonerPic()
    {
        StartCoroutine(LoadSummonerPic());
    }
    public static IEnumerator PreloadSummonerPic(System.Action ac = null)
    {
        // Only the first call fills the cache; later calls go straight to the unload and the
        // callback.
        if (m_arrSpritePicUse == null)
        {
            m_bPrepareDone = false;

            m_arrSpritePicUse = new Sprite[6];

            if (!ABLoader.IsHaveAsset("avatar"))
            {
                WWW wAssetBundle = ABLoader.PrepareAssetBundleFromFileCompressSync("avatar");

                if (wAssetBundle != null)
                {
                    while (!wAssetBundle.isDone)
                        yield return new WaitForEndOfFrame();

                    ABLoader.SetAsset("avatar", wAssetBundle);
                    wAssetBundle = null;
                }
            }

            for (int n = 0; n < m_arrSpritePicUse.Length; n++)
            {
                m_arrSpritePicUse[n] = CreateBufferIcon(n + 1);

            }


            m_bPrepareDone = true;
        }
        else
        {
            m_bPrepareDone = true;
        }

        while (!m_bPrepareDone)
        {

            yield return new WaitForEndOfFrame();
        }
        if (ABLoader.IsHaveAsset("avatar"))
        {
            yield return new WaitForEndOfFrame();
            ABLoader.Unload("avatar", false);
        }
        if (ac != null)
            ac();
    }
    IEnumerator LoadSummonerPic()
    {
        // m_bPrepareDone is static, so this clear is seen by every other instance's loading
        // coroutine.
        m_bPrepareDone = false;

        if (m_arrSpritePicUse == null)
        {
            m_arrSpritePicUse = new Sprite[6];
            for (int n = 0; n < m_arrSpritePicUse.Length; n++)
            {
                m_arrSpritePicUse[n] = null;
            }
        }

		// Ids above the six cached sprites, and ids below 1, fall back to 1.
		if(m_avatarId > m_arrSpritePicUse.Length || m_avatarId < 1)
		{
			m_avatarId = 1;
		}
		
        // Only an empty slot loads the bundle and builds a sprite; a filled slot is reused as is.
        if (m_arrSpritePicUse[m_avatarId - 1] == null)
        {
            WWW wAssetBundle = ABLoader.PrepareAssetBundleFromFileCompressSync("avatar");
            if (wAssetBundle != null)
            {
                while (!wAssetBundle.isDone)
                    yield return new WaitForEndOfFrame();

                ABLoader.SetAsset("avatar", wAssetBundle);
                wAssetBundle = null;
            }
			SceneManage.m_bShowLoaing = true;
            m_arrSpritePicUse[m_avatarId - 1] = CreateBufferIcon(m_avatarId);
			SceneManage.m_bShowLoaing = false;
            m_bPrepareDone = true;
        }
        else
            m_bPrepareDone = true;

        while (m_arrSpritePicUse[m_avatarId - 1] == null || !m_bPrepareDone)
        {

            yield return new WaitForEndOfFrame();
        }
        if (ABLoader.IsHaveAsset("avatar"))
        {
            ABLoader.Unload("avatar", false);
        }
        OnFinishAllPicLoad();
    }
    static Sprite CreateBufferIcon(int nId)
    {
        // Builds a four-digit, zero-padded name: id 3 gives pl0003_face, 12 gives pl0012_face and
        // 123 gives pl0123_face.
        string strAvatar = "pl000" + nId + "_face";
        if (nId > 99)
            strAvatar = "pl0" + nId + "_face";
        else if (nId > 9)
            strAvatar = "pl00" + nId + "_face";

        Sprite sprAvatarS = (Sprite)ABLoader.Load("avatar", strAvatar, typeof(Sprite));
        // Pixels per unit scale with texture width, so every face is w/100 = 3.52 units wide; a
        // face 176 pixels wide gets 50. Pivot (0, 1) anchors it at the top-left.
        float fPixPerUnit = 100.0f * ((float)sprAvatarS.textureRect.width / w);
        return Sprite.Create(sprAvatarS.texture, sprAvatarS.textureRect, new Vector2(0, 1), fPixPerUnit);
    }
    void OnFinishAllPicLoad()
    {
        GetComponent<SpriteRenderer>().sprite = m_arrSpritePicUse[m_avatarId - 1];
    }
    public void ShowPic()
    {
        if (m_sprDefault == null)
        {
            m_sprDefault = GetComponent<SpriteRenderer>().sprite;
            fRatio = (float)h / (float)w;
        }

        // For the local player, a positive id uses the bundled face; otherwise the user's fbid
        // becomes strUrl for LoadPic. With no user details, nothing changes.
        if(m_bShowSelf)
        {
            if(GamePlay.data.Player.AVATARID > 0)
            {
               m_avatarId = GamePlay.data.Player.AVATARID;
               ShowSummonerPic();
            }
            else
            {
                if (UserDetails.get() == null)
                    return;

                if (!UserDetails.get().fbid.Equals(string.Empty))
                {
                    strUrl = UserDetails.get().fbid;
                    StartCoroutine(LoadPic());
                }
            }
        }
        else
        {
            // For another player, a positive id uses the bundled face; otherwise the default
            // sprite is restored, then strUrl is loaded if set.
            if(m_avatarId > 0)
            {
                ShowSummonerPic();
            }
            else
            {
                if(strUrl != string.Empty)
                {
                    Reset();
                    StartCoroutine(LoadPic());
                }
                else
                {
                    Reset();
                }
            }
        }
    }
    void Update()
    {
        if (m_bShowSelf && GamePlay.data.Player.AVATARID != m_avatarId)
        {
            m_avatarId = GamePlay.data.Player.AVATARID;
            if (m_avatarId == 0)
            {
                ShowPic();
            }
            else
            {
                ShowSummonerPic();
            }
        }
    }
    IEnumerator LoadPic()
    {
        string strPicPath = s_strPicHost + strUrl + "/picture?type=large";
        string Link = System.Uri.EscapeUriString(strPicPath);
        bool bCachFile = false;
        // A saved copy under persistentDataPath is read through a file link; otherwise the picture
        // is downloaded and bCachFile marks it for saving.
        if (GameUtil.IsHaveFile("avatar_cached/avatar_" + strUrl + ".png", true))
        {
            string strLocalPath = System.IO.Path.Combine(Application.persistentDataPath, "avatar_cached/avatar_" + strUrl + ".png");
            Link = "file:///" + strLocalPath;
        }
        else
        {
            bCachFile = true;
        }

        WWW imageURLWWW = new WWW(Link);
        while (!imageURLWWW.isDone)
        {
            yield return null;
        }
        // An error starts a new LoadPic for the same link, with no count or delay between tries.
        if (imageURLWWW.error != null)
        {
            //try again
            StartCoroutine(LoadPic());
        }
        else if (imageURLWWW.texture != null)
        {
            Sprite sprUse = new Sprite();
            int nFBpicW = imageURLWWW.texture.width;
            // Crops a centered band of height times fRatio: a 200 by 200 picture keeps 147 rows
            // starting at y 26, at 56.8 pixels per unit, so it is 3.52 units wide.
            int nFBpicH = (int)(imageURLWWW.texture.height * fRatio);
            int nYDiff = (imageURLWWW.texture.height - nFBpicH) / 2;
            float fPixPerUnit = 100.0f * ((float)nFBpicW / w);
            sprUse = Sprite.Create(imageURLWWW.texture, new Rect(0, nYDiff, nFBpicW, nFBpicH), new Vector2(0, 1), fPixPerUnit);
            GetComponent<SpriteRenderer>().sprite = sprUse;

            if (bCachFile)
            {
                // Saves the downloaded bytes, not the cropped band, so a cached copy is cropped
                // again on every load.
                GameUtil.SaveToFile(imageURLWWW.bytes, "avatar_cached/avatar_" + strUrl + ".png", true);
            }
        }
    }

    public void Reset()
    {
        GetComponent<SpriteRenderer>().sprite = m_sprDefault;
    }
}
