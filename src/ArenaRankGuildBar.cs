/*
 * One row of the guild arena leaderboard. Init fills a guild's name, level, alias, leader's flag,
 * emblem, score and rank from a single JSON entry, and looks up the child objects on the first
 * call. bIsLegen decides whether the season score or the weekly score is shown.
 */
using UnityEngine;

public class ArenaRankGuildBar : GameListItem {
    private SpriteRenderer m_splUse;
    private TextMesh txtName;
    private TypogenicText txtLevel;
    private TypogenicText txtArenaRank;
    private TypogenicText txtArenaScore;
    private TypogenicText txtAlias;
    private GuildEmblem guildIcon;
    private TypogenicText txtGuildName;
    private NationalityFlag playerFlag;
    /// <summary>
    /// Name font size as built in the prefab. It is captured once so repeated Init calls on the
    /// same row scale from it.
    /// </summary>
    private float fOriginFontSize;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init(LitJson.JsonData js, int nRank, bool bIsLegen = false)
    {
        if (txtName == null)
        {
            txtName = transform.Find("player_info/text_name").GetComponent<TextMesh>();
            txtLevel = transform.Find("player_info/text_level").GetComponent<TypogenicText>();
            txtArenaRank = transform.Find("rank_num/r").GetComponent<TypogenicText>();
            txtArenaScore = transform.Find("text_scorepoint").GetComponent<TypogenicText>();

            playerFlag = transform.Find("player_info/flag").GetComponent<NationalityFlag>();

            guildIcon = transform.Find("player_info/guild_icon").GetComponent<GuildEmblem>();

            txtGuildName = transform.Find("player_info/guild_icon/text_guild_name").GetComponent<TypogenicText>();

            txtAlias = transform.Find("text_alias").GetComponent<TypogenicText>();

            this.fOriginFontSize = txtName.fontSize;
        }

        // The alias text key is "arena_alias_" followed by guild_alias_id, the same key family the
        // player rows use.
        int nAlias = int.Parse(js["guild_alias_id"].ToString());
        txtAlias.Text = GameUtil.TEXT("arena_alias_" + nAlias).ToUpper();

        txtName.text = js["guild_name"].ToString();

        // Guild names longer than 10 characters drop to 90%, so 40 becomes 36. Shorter names get
        // the full size back.
        if (txtName.text.Length > 10)
        {
            txtName.fontSize = (int)(this.fOriginFontSize * 0.9f);
        }
        else
        {
            txtName.fontSize = (int)(this.fOriginFontSize);
        }

        // update leader flag
        playerFlag.m_flagId = int.Parse(js["leader_n_id"].ToString());
        // The flag shown is the guild leader's nationality.
        playerFlag.ShowFlagPic();

        // update guild icon
        if (GameUtil.JsonDataContainsKey(js, "guild_name") && GameUtil.JsonDataContainsKey(js, "guild_emblem"))
        {
            // Unlike the player row, this badge is never hidden. If either key is missing, both
            // the name label and the icon keep what they showed before. If only the emblem is not
            // an integer, just the icon does.
            txtGuildName.Text = js["guild_name"].ToString();

            int guildIconId = 0;
            if (int.TryParse(js["guild_emblem"].ToString(), out guildIconId))
            {
                guildIcon.m_guildIconId = guildIconId;
                guildIcon.ShowGuildIconPic();
            }
        }

        txtLevel.Text = GameUtil.TEXT("LEVEL") + " " + js["level"].ToString();
        if (!bIsLegen)
            txtArenaScore.Text = js["weekly_score"].ToString();
        else
            txtArenaScore.Text = js["season_score"].ToString();
        txtArenaRank.Text = js["rank"].ToString();

        // Ranks 1 to 3 show the matching medal, 4 and above show the number, and 0 or below shows
        // none of them.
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
        // Returns the world-space height of the background sprite, looked up on each call.
        m_splUse = transform.Find("bg").GetComponent<SpriteRenderer>();
        return m_splUse.bounds.size.y;
    }
}
