/*
 * One row of the individual arena leaderboard. Init fills the player's name, level, alias, avatar,
 * flag, guild badge, score and rank from a single JSON entry, and looks up the child objects the
 * first time it runs. Init can be called again on the same row with a different entry, so every
 * widget it touches is set on each call, including which rank marker is shown.
 */
using UnityEngine;

public class ArenaRankBar : GameListItem {
    private SpriteRenderer m_splUse;
    private TextMesh txtName;
    private TypogenicText txtLevel;
    private TypogenicText txtArenaRank;
    private TypogenicText txtArenaScore;
    private TypogenicText txtAlias;
    private UserAvatar playerAvatar;
    private NationalityFlag playerFlag;
    private GuildEmblem guildIcon;
    private TextMesh txtGuildName;
    /// <summary>
    /// Font size of the name as built in the prefab. It is captured once so the shrink for long
    /// names is always relative to it and never compounds across calls.
    /// </summary>
    private float fOriginFontSize;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init(LitJson.JsonData js, int nRank)
    {
        // txtName doubles as the marker that the child lookups have already run.
        if (txtName == null)
        {
            txtName = transform.Find("player_info/text_name").GetComponent<TextMesh>();
            txtLevel = transform.Find("player_info/text_level").GetComponent<TypogenicText>();
            txtArenaRank = transform.Find("rank_num/r").GetComponent<TypogenicText>();
            txtArenaScore = transform.Find("text_scorepoint").GetComponent<TypogenicText>();
            playerAvatar = transform.Find("player_info/icon").GetComponent<UserAvatar>();
            playerFlag = transform.Find("player_info/flag").GetComponent<NationalityFlag>();
            guildIcon = transform.Find("player_info/guild_icon").GetComponent<GuildEmblem>();
            txtGuildName = transform.Find("player_info/guild_icon/text_guild_name").GetComponent<TextMesh>();
            txtAlias = transform.Find("text_alias").GetComponent<TypogenicText>();

            fOriginFontSize = txtName.fontSize;
        }

        int nAlias = int.Parse(js["arena_alias_id"].ToString());
        txtAlias.Text = GameUtil.TEXT("arena_alias_" + nAlias).ToUpper();

        txtName.text = js["display_name"].ToString();

        // Names longer than 10 characters drop to 90% of the original size, so 40 becomes 36.
        // Shorter names go back to the full size.
        if (txtName.text.Length > 10)
        {
            txtName.fontSize = (int)(this.fOriginFontSize * 0.9f);
        }
        else
        {
            
            txtName.fontSize = (int)(this.fOriginFontSize);
        }

        playerAvatar.m_avatarId = int.Parse(js["pic_id"].ToString());
        playerAvatar.strUrl = js["fbid"].ToString();
        playerAvatar.ShowPic();

		//update nid / nationality
		playerFlag.m_flagId = int.Parse(js["n_id"].ToString());
		playerFlag.ShowFlagPic();

        // The guild badge starts out visible. It is hidden if either key is missing, if the guild
        // name is empty, or if the emblem is not an integer.
        bool isGuildVisible = true;

        guildIcon.gameObject.SetActive(isGuildVisible); //default setting

        txtGuildName.gameObject.SetActive(isGuildVisible); //default setting

        //Update guild icon
        if(GameUtil.JsonDataContainsKey(js,"guild_name") && GameUtil.JsonDataContainsKey(js, "guild_emblem"))
        {
            //guild name
            txtGuildName.text = js["guild_name"].ToString();
            
            if(txtGuildName.text.Equals(string.Empty))
            {
                isGuildVisible = false;
            }

            //guild icon
            int guildIconId = 0;
            if (!int.TryParse(js["guild_emblem"].ToString(), out guildIconId)) //convert string to integer
            {
                isGuildVisible = false;
            }
            else //ok to update
            {
                guildIcon.m_guildIconId = guildIconId;
                // An empty guild name with a valid emblem still updates the icon, but the badge
                // stays hidden.
                guildIcon.ShowGuildIconPic();
            }
        }
        else //not OK to update guild info due to missing data
        {
            isGuildVisible = false;
        }

        //Hide guild icon and tagname if the team is not part of a guild
        guildIcon.gameObject.SetActive(isGuildVisible); //update

        txtGuildName.gameObject.SetActive(isGuildVisible); //update

        txtLevel.Text = GameUtil.TEXT("LEVEL") + " " + js["lv"].ToString();
        txtArenaScore.Text = js["arena_score"].ToString();
        txtArenaRank.Text = js["rank"].ToString();

        // The marker comes from the entry's own rank field. Ranks 1, 2 and 3 show the matching
        // medal, and rank 4 and above show the number. A rank of 0 or less shows nothing, because
        // all four markers are hidden first.
        nRank = int.Parse(js["rank"].ToString()) - 1;
        transform.Find("rank_num/1").gameObject.SetActive(false);
        transform.Find("rank_num/2").gameObject.SetActive(false);
        transform.Find("rank_num/3").gameObject.SetActive(false);
        transform.Find("rank_num/r").gameObject.SetActive(false);

        if (nRank < 3)
        {
            if (nRank == 0)
                transform.Find("rank_num/1").gameObject.SetActive(true);
            if (nRank == 1)
                transform.Find("rank_num/2").gameObject.SetActive(true);
            if (nRank == 2)
                transform.Find("rank_num/3").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("rank_num/r").gameObject.SetActive(true);
        }
    }

    public void SetAcceptCallBack(System.Action cb)
    {
    }


    internal float Bottom()
    {
        // Looks up the background on each call and returns its world-space height.
        m_splUse = transform.Find("bg").GetComponent<SpriteRenderer>();
        return m_splUse.bounds.size.y;
    }
}
