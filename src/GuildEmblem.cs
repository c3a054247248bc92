/*
 * Shows a guild emblem on this object's SpriteRenderer, chosen by emblem id, using a sprite cache
 * that every instance shares. Sprites are cut from the "guild_icon" asset bundle, which ABLoader
 * loads when it is missing and unloads once the needed sprites exist. PreloadGuildIconPic fills
 * the whole cache up front, while ShowGuildIconPic fills only the slot for m_guildIconId and then
 * assigns it. Ids are 1-based, so id n lives in slot n-1.
 */
using UnityEngine;
using System.Collections;

public class GuildEmblem : MonoBehaviour
{
	static int w = 256;
	static int h = 256;
	/// <summary>
	/// 1-based emblem id; set it before calling ShowGuildIconPic, because a value outside the cache
	/// range is replaced by 1 when loading.
	/// </summary>
	public int m_guildIconId   = -1;
	private Sprite m_sprDefault;
	private float fRatio       = 1.0f;
	/// <summary>
	/// Static cache shared by all instances and sized from GuildEmblemData; a null slot means that
	/// sprite has not been built yet.
	/// </summary>
	private static Sprite[] m_arrSpritePicUse;
	private static bool m_bPrepareDone;
	// Use this for initialization
	void Start ()
	{
		if(m_sprDefault == null){
			m_sprDefault  = gameObject.GetComponent<SpriteRenderer>().sprite;
			fRatio        = (float)h / (float)w;
		}

		if(ABLoader.IsReady()){
			ShowGuildIconPic();
		}
	}

	public void ShowGuildIconPic(){
		StartCoroutine(LoadGuildIconPic());
	}

	/// <summary>
	/// Builds every sprite only when the cache does not exist yet, then invokes ac; if the cache
	/// already exists, it only unloads the bundle when present and calls back.
	/// </summary>
	public static IEnumerator PreloadGuildIconPic(System.Action ac = null){
		if(m_arrSpritePicUse == null){
			m_bPrepareDone = false;
			m_arrSpritePicUse = new Sprite[GuildEmblemData.GetGuildEmblemLength()];
			if(!ABLoader.IsHaveAsset("guild_icon")){
				WWW w = ABLoader.PrepareAssetBundleFromFileCompressSync("guild_icon");
				if(w != null){
					while(!w.isDone){
						yield return new WaitForEndOfFrame();
					}

					ABLoader.SetAsset("guild_icon",w);
					w = null;
				}
			}

			for(int i = 0; i < m_arrSpritePicUse.Length; i++){
				m_arrSpritePicUse[i] = CreateBufferIcon(GuildEmblemData.GetGuildEmblemPrefabName(i));
			}

			m_bPrepareDone = true;
		}else{
			m_bPrepareDone = true;
		}
		
		while(!m_bPrepareDone){
			yield return new WaitForEndOfFrame();
		}
		if(ABLoader.IsHaveAsset("guild_icon")){
			yield return new WaitForEndOfFrame();
			ABLoader.Unload("guild_icon",false);
		}
		if(ac != null)ac();
	}

	IEnumerator LoadGuildIconPic(){
		m_bPrepareDone = false;
		if(m_arrSpritePicUse == null){
			m_arrSpritePicUse = new Sprite[GuildEmblemData.GetGuildEmblemLength()];
			for(int i = 0; i < m_arrSpritePicUse.Length; i++){
				m_arrSpritePicUse[i] = null;
			}
		}

		// For example, 0, or one more than the cache length, both become 1.
		if(m_guildIconId > m_arrSpritePicUse.Length || m_guildIconId < 1){
			m_guildIconId = 1;
		}

		if(m_arrSpritePicUse[m_guildIconId - 1] == null){
			if(!ABLoader.IsHaveAsset("guild_icon")){
				WWW w = ABLoader.PrepareAssetBundleFromFileCompressSync("guild_icon");
				if(w != null){
					while(!w.isDone){
						yield return new WaitForEndOfFrame();
					}
					
					ABLoader.SetAsset("guild_icon",w);
					w = null;
				}
			}

			SceneManage.m_bShowLoaing = true;
			m_arrSpritePicUse[m_guildIconId - 1] = CreateBufferIcon(GuildEmblemData.GetGuildEmblemPrefabName(m_guildIconId - 1));
			SceneManage.m_bShowLoaing = false;

			m_bPrepareDone = true;
		}else{
			m_bPrepareDone = true;
		}
		
		while(m_arrSpritePicUse[m_guildIconId - 1] == null || !m_bPrepareDone){
			yield return new WaitForEndOfFrame();
		}
		if(ABLoader.IsHaveAsset("guild_icon")){
			ABLoader.Unload("guild_icon",false);
		}
		OnFinishPicLoad();
	}

	static Sprite CreateBufferIcon(string strPrefabName){
		string     strIconPath     = strPrefabName;
		Sprite     spriteBG        = (Sprite) ABLoader.Load("guild_icon",strIconPath,typeof(Sprite));
		// Pixels-per-unit scales with the source height, so every emblem ends up 2.56 units tall:
		// a 128-pixel-tall sprite gets 50, and 128 / 50 = 2.56.
		float pixel_to_build = 100 * ((float) spriteBG.textureRect.height / (float) h);
				 	
		return Sprite.Create(spriteBG.texture, spriteBG.textureRect, new Vector2(0.5f,0.5f), pixel_to_build);
	}

	void OnFinishPicLoad(){
		gameObject.GetComponent<SpriteRenderer>().sprite = m_arrSpritePicUse[m_guildIconId - 1];
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Reset(){
		gameObject.GetComponent<SpriteRenderer>().sprite = m_sprDefault;
	}
}
