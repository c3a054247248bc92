/*
 * Fills one row of the arena reward table from a JSON record: the rank range, rank and alias
 * names, two reward icons with their counts, and an active highlight when the player's standing
 * falls inside the range. ArenaRewardBox calls Init for each visible row, passing the current rank
 * and rank percentage it parsed from the server.
 */
using UnityEngine;
using LitJson;

public class ArenaRewardBar : GameListItem
{
	SpriteRenderer m_splUse;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Expects js to hold min_rank, max_rank, rank, arena_alias_id and, for slots 1 and 2,
	/// rewardN_type and rewardN_con, plus rewardN_item_id or rewardN_hero_id where that type needs
	/// one.
	/// </summary>
	public void Init(JsonData js,int nCurrentRank,int nCurrentRankPercentage)
	{
		TypogenicText textPoint = transform.Find("text_scorepoint").GetComponent<TypogenicText>();
		TypogenicText textRank = transform.Find("text_rank_name").GetComponent<TypogenicText>();
		TypogenicText textAs   = transform.Find("text_alias").GetComponent<TypogenicText>();
		int alias = int.Parse(js["arena_alias_id"].ToString());
		textAs.Text = GameUtil.TEXT("arena_alias_" + alias).ToUpper();
		// SHOW DATA
		string strNumMin = js["min_rank"].ToString();
		string strNumMax = js["max_rank"].ToString();

		// Equal bounds show as a single value, so min 4 and max 4 gives 4, while 1% and 10% gives
		// 1% - 10%.
		if (strNumMin.Equals(strNumMax)) {
			textPoint.Text = strNumMin;
		} else {
			textPoint.Text = strNumMin + " - " + strNumMax;
		}
		string rank = js["rank"].ToString();
		textRank.Text = GameUtil.TEXT("rank_" + rank.ToLower()).ToUpper();

		string strItemType;
		string extraItem = string.Empty;
		TypogenicText tx;
		SpriteRenderer spl;
		// A type matching none of the checks below leaves the slot's prefab sprite in place but
		// still writes the count.
		for (int i=0;i<2;i++) {
			strItemType = js["reward"+(i+1)+"_type"].ToString();
			tx          = transform.Find("item_"+(i+1)+"/num").GetComponent<TypogenicText>();
			spl			= transform.Find("item_"+(i+1)).GetComponent<SpriteRenderer>();
			if (strItemType.Equals("item")) {
				extraItem = js["reward"+(i+1)+"_item_id"].ToString();
				spl.sprite = HeroDataBase.Item(extraItem).GetItemSprite();
			}

			if (strItemType.Equals("hero")) {
				extraItem = js["reward"+(i+1)+"_hero_id"].ToString();
				string strChar = "he" + extraItem;
				spl.sprite = HeroDataBase.CharData(strChar).GetCharIcon();
			}

			if (strItemType.Equals("gems")) {
				// Currency icons are copied from special_item objects, which must exist in the
				// open scene.
				spl.sprite = GameObject.Find("special_item/diamond").GetComponent<SpriteRenderer>().sprite;
			}
			if (strItemType.Equals("money")) {
				spl.sprite = GameObject.Find("special_item/money").GetComponent<SpriteRenderer>().sprite;
			}
			if (strItemType.Equals("player_en")) {
				spl.sprite = GameObject.Find("special_item/energy").GetComponent<SpriteRenderer>().sprite;
			}

			if (strItemType.Equals("arena_en")) {
				spl.sprite = GameObject.Find("special_item/arena").GetComponent<SpriteRenderer>().sprite;
			}

			tx.Text = "X "+ js["reward"+(i+1)+"_con"].ToString();
		}

		// SET IF NOT FINISH YET
		int start = int.Parse ( strNumMin.Replace("%",string.Empty) );
		int end   = int.Parse( strNumMax.Replace("%",string.Empty) );
		// The % sign is stripped from both bounds above, and its presence on min_rank alone picks
		// whether the percentage or the absolute rank is compared. With 1% to 10%, a percentage of
		// 5 lights the row; the -1 passed when the server sends no percentage lies outside any
		// range starting at zero or above.
		if (strNumMin.Contains("%")) {
			if (nCurrentRankPercentage >= start && nCurrentRankPercentage <= end) {
				transform.Find("bg/active").gameObject.SetActive(true);
			} else {
				transform.Find("bg/active").gameObject.SetActive(false);
			}
		} else {
			if (nCurrentRank >= start && nCurrentRank <= end) {
				transform.Find("bg/active").gameObject.SetActive(true);
			} else {
				transform.Find("bg/active").gameObject.SetActive(false);
			}
		}

	}

    /// <summary>
    /// Returns the background sprite's world-space height, looking up and caching its renderer in
    /// m_splUse on each call.
    /// </summary>
    internal float Bottom() {
        m_splUse = transform.Find("bg").GetComponent<SpriteRenderer>();
        return this.m_splUse.bounds.size.y;
    }

	
}
