/*
 * Runs the SceneArena scene through Host, whose Run takes a newline-separated script of frames,
 * click and show commands and returns output that the tests search for labels such as "path:
 * text", "(hidden)", "(absent)" and "scene: name". Each test starts from the reply files in the
 * replies folder under Dir. It may then change one reply with Reply, leave a request unanswered
 * with NoReply, or read ServerLog, which holds one line per request: its name, a space and its
 * form parameters.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The arena scene from the start, with the game server stand-in's replies.
/// </summary>
public class ArenaTests
{
	/// <summary>
	/// Path of the matching popup, and Row a rival row inside its list, used by the fight and
	/// history steps below.
	/// </summary>
	const string Box = "ArenaMatchingBox(Clone)";
	const string Row = Box + "/list/ArenaMatchingBar(Clone)";

	[Fact]
	public void HubShowsTheRankAndARiseOpensTheRankUpDialog()
	{
		using (Host h = new Host())
		{
			// With the unchanged ArenaRank reply the player is rank 4 and rising, so the rank-up
			// dialog opens showing 4.
			string strOut = h.Run("SceneArena", "frames 5\nshow rank_name_1\nshow player_rank_info\nshow arena_bonus\nshow RankShowDLG_rankUP(Clone)");
			Assert.Contains("rank_name_1: Vex", strOut);
			Assert.Contains("player_rank_info/text_rank: 4", strOut);
			Assert.Contains("arena_bonus/text_num: 35", strOut);
			Assert.Contains("RankShowDLG_rankUP(Clone)/text_rank: 4", strOut);
		}
	}

	[Fact]
	public void ADropOpensTheRankDownDialogAndAnUnansweredRankSaysSo()
	{
		using (Host h = new Host())
		{
			// Swapping "up" for "down" in that reply turns the change into a drop, so only the
			// rank-down dialog appears.
			h.Reply("ArenaRank", System.IO.File.ReadAllText(System.IO.Path.Combine(h.Dir, "replies", "ArenaRank.json")).Replace("\"up\"", "\"down\""));
			string strOut = h.Run("SceneArena", "frames 5\nshow RankShowDLG_rankDOWN(Clone)\nshow RankShowDLG_rankUP(Clone)");
			Assert.Contains("RankShowDLG_rankDOWN(Clone)/text_rank: 4", strOut);
			Assert.Contains("RankShowDLG_rankUP(Clone) (absent)", strOut);

			// With ArenaRank unanswered, the scene reports the failed server access in a message
			// box.
			h.NoReply("ArenaRank");
			Assert.Contains("access to serv. fail", h.Run("SceneArena", "frames 5\nshow messageBox(Clone)"));
		}
	}

	[Fact]
	public void TheTeamPageHidesTheChatAndHoldsBackUntilClosed()
	{
		using (Host h = new Host())
		{
			// Back pressed while the team page is open only closes the page, so this run never
			// reaches ScenePrepareS; the next run, pressing back from the hub, does.
			string strOut = h.Run("SceneArena", "frames 5\nclick Button/bt_team\nframes 8\nshow UI/CharacterListPageArena/slot_1\nshow SceneArena/PlayerConsole/bt_chat\n"
				+ "click Button/bt_arena_back\nframes 8");
			Assert.Contains("slot_1/text_name: Aren", strOut);
			Assert.Contains("SceneArena/PlayerConsole/bt_chat (hidden)", strOut);
			Assert.DoesNotContain("scene: ScenePrepareS", strOut);

			Assert.Contains("scene: ScenePrepareS", h.Run("SceneArena", "frames 5\nclick Button/bt_arena_back\nframes 8"));
		}
	}

	[Fact]
	public void MatchingListsRivalsAndHistoryAndAFightLoadsTheBattle()
	{
		using (Host h = new Host())
		{
			string strOut = h.Run("SceneArena", "frames 5\nclick Button/bt_battle\nframes 8\nshow " + Box + "\nclick " + Row + "/bt_fight\nframes 8");
			Assert.Contains("player_info/text_name: Rook", strOut);
			Assert.Contains("player_info/text_name: Mira", strOut);
			Assert.Contains("arena_point/text: + 25", strOut);
			// Fighting that row sends ArenaBattle with the player's token and the rival's id p21.
			Assert.Contains("ArenaBattle token=tok-local-2&rival_id=p21", h.ServerLog.ToString());
			Assert.Contains("scene: SceneBattle", strOut);

			strOut = h.Run("SceneArena", "frames 5\nclick Button/bt_battle\nframes 8\nclick " + Box + "/DLG/bt_history\nframes 8\nshow " + Box + "/list\n"
				+ "click " + Box + "/DLG/bt_message\nframes 8\nshow TauntMessageSelectorBox(Clone)");
			Assert.Contains("text_status: Defence lost", strOut);
			Assert.Contains("bubble/text_taunt: Too easy.", strOut);
			Assert.Contains("TauntMessageSelectorBox(Clone)/bt_taunt_5/text: See you in the arena!", strOut);

			// A history tab whose reply fails stays unchosen, so a second tap asks again.
			h.Reply("ArenaHistory", "{\"status\":\"0\",\"data\":{}}");
			// The trailing space matches only log lines of the ArenaHistory request itself; if 3
			// were logged before, two taps must make it 5.
			int nAsked = Regex.Matches(h.ServerLog.ToString(), "ArenaHistory ").Count;
			h.Run("SceneArena", "frames 5\nclick Button/bt_battle\nframes 8\nclick " + Box + "/DLG/bt_history\nframes 8\nclick " + Box + "/DLG/bt_history\nframes 8");
			Assert.Equal(nAsked + 2, Regex.Matches(h.ServerLog.ToString(), "ArenaHistory ").Count);
		}
	}

	[Fact]
	public void ANewTitleIsSaidInTheArenaRoomAndTheChatBarFollowsItsTabs()
	{
		int nPort = Host.FreePort();
		System.IO.StringWriter chatLog = new System.IO.StringWriter();
		// The chat server runs from its data folder four levels up from the build output, on a
		// free port that Run receives as the chat address.
		System.Net.HttpListener chat = ChatServer.Start(System.IO.Path.Combine(System.AppContext.BaseDirectory, "../../../../stubs/ChatServer/data"), nPort, chatLog);
		using (Host h = new Host())
		{
			// Setting new_alias to 3 makes the arena announce a new title: the chat log must hold
			// a say to the arena room with msg 3.
			h.Reply("ArenaRank", System.IO.File.ReadAllText(System.IO.Path.Combine(h.Dir, "replies", "ArenaRank.json")).Replace("\"new_alias\": 0", "\"new_alias\": 3"));
			string strOut = h.Run("SceneArena", "frames 5\nshow SceneArena/PlayerConsole/bt_chat/chat_item\nclick SceneArena/PlayerConsole/bt_chat\nframes 2\n"
				+ "click SceneArena/ChatBox/bt_guild\nframes 2\nshow SceneArena/PlayerConsole/bt_chat/chat_item", "http://127.0.0.1:" + nPort + "/");
			chat.Stop();
			Assert.Contains("chat say room_type=arena&msg=3&data=feed1,2,12,3", chatLog.ToString());
			// One chat_item text is seen before the guild tab is chosen and the other after, so
			// the bar follows the tab.
			Assert.Contains("chat_item/text_msg: Gold stone drops are up", strOut);
			Assert.Contains("chat_item/text_msg: Check in today, guild!", strOut);
		}
	}

	[Fact]
	public void TheRanksTokenOutlastsASaveMerge()
	{
		using (Host h = new Host())
		{
			// After the history tab and closing the box, the reward request must still carry
			// tok-local-2.
			h.Run("SceneArena", "frames 5\nclick Button/bt_battle\nframes 8\nclick " + Box + "/DLG/bt_history\nframes 8\nclick " + Box + "/DLG/bt_close\nframes 8\nclick Button/bt_reward\nframes 8");
			Assert.Contains("ArenaReward token=tok-local-2", h.ServerLog.ToString());
		}
	}

	[Fact]
	public void FightFailingOrUnansweredStaysInTheArena()
	{
		using (Host h = new Host())
		{
			// A status of 0 must not load the battle scene.
			h.Reply("ArenaBattle", "{\"status\":\"0\",\"data\":{}}");
			string strOut = h.Run("SceneArena", "frames 5\nclick Button/bt_battle\nframes 8\nclick " + Row + "/bt_fight\nframes 8");
			Assert.DoesNotContain("scene: SceneBattle", strOut);

			// A status 1 reply carrying arn_en_not_enough shows the not-enough-energy header and
			// keeps the player here.
			h.Reply("ArenaBattle", "{\"status\":\"1\",\"data\":{\"game_error\":\"arn_en_not_enough\"}}");
			strOut = h.Run("SceneArena", "frames 5\nclick Button/bt_battle\nframes 8\nclick " + Row + "/bt_fight\nframes 8\nshow messageBoxCancel(Clone)");
			Assert.Contains("text_header: Not enough energy", strOut);
			Assert.DoesNotContain("scene: SceneBattle", strOut);

			h.NoReply("ArenaBattle");
			strOut = h.Run("SceneArena", "frames 5\nclick Button/bt_battle\nframes 8\nclick " + Row + "/bt_fight\nframes 8\nshow messageBox(Clone)");
			Assert.Contains("text_desc: Cannot reach the server.", strOut);
			Assert.DoesNotContain("scene: SceneBattle", strOut);
		}
	}

	[Fact]
	public void LeaderboardShowsEachPeriodAndGroupWithTheViewersPanel()
	{
		using (Host h = new Host())
		{
			// The week list shows first; the guild tab must ask the server for GuildArenaRank, and
			// after the championship tab the box shows Iron Fist and 25000.
			string strOut = h.Run("SceneArena", "frames 5\nclick Button/bt_rank\nframes 8\nshow ArenaRankBox(Clone)\n"
				+ "click ArenaRankBox(Clone)/DLG/bt_guild\nframes 8\nclick ArenaRankBox(Clone)/DLG/bt_championship\nframes 8\nshow ArenaRankBox(Clone)");
			Assert.Contains("ArenaRankBarWeek(Clone)/player_info/text_name: Rook", strOut);
			Assert.Contains("ArenaRankBox(Clone)/DLG/player_info/text_rank: 4", strOut);
			Assert.Contains("GuildArenaRank token", h.ServerLog.ToString());
			Assert.Contains("text_name: Iron Fist", strOut);
			Assert.Contains("text_scorepoint: 25000", strOut);
		}
	}

	[Fact]
	public void RewardsShowTheTiersOfEachGroupAndTheCountdown()
	{
		using (Host h = new Host())
		{
			string strOut = h.Run("SceneArena", "frames 5\nclick Button/bt_reward\nframes 8\nshow ArenaRewardBox(Clone)\n"
				+ "click ArenaRewardBox(Clone)/DLG/bt_guild\nframes 8\nshow ArenaRewardBox(Clone)/list");
			// The countdown and tier ranges come from the reward replies; the guild tab lists its
			// own tier bars, here 2 - 5.
			Assert.Contains("DLG/text_time: ", strOut);
			Assert.Contains("days left", strOut);
			Assert.Contains("text_scorepoint: 11 - 100", strOut);
			Assert.Contains("ArenaGuildRewardBar(Clone)/text_scorepoint: 2 - 5", strOut);
		}
	}

	[Fact]
	public void ShopListsArenaItemsAndBuysThroughTheDialog()
	{
		using (Host h = new Host())
		{
			// Only arena items are listed, so Iron Sword must be absent; buying item 7 logs
			// BuyItem and writes itid 7 into save.json.
			string strOut = h.Run("SceneArena", "frames 5\nclick Button/bt_shop\nframes 8\nshow ArenaShopBox(Clone)/list\n"
				+ "click ArenaShopBox(Clone)/list/item_box(Clone)/bt_buy\nframes 8\nshow dialogBuy(Clone)\nclick dialogBuy(Clone)/bt_buy\nframes 8\nshow dialogBuy(Clone)");
			Assert.Contains("item_box(Clone)/text_name: Arena Helm", strOut);
			Assert.Contains("item_box(Clone)/text_name: Arena Ring", strOut);
			Assert.DoesNotContain("Iron Sword", strOut);
			Assert.Contains("dialogBuy(Clone)/text_price: 300", strOut);
			Assert.Contains("BuyItem token=tok-local-2&item_id=7", h.ServerLog.ToString());
			Assert.Contains("\"itid\":\"7\"", h.UserFile("save.json"));
		}
	}

	[Fact]
	public void BonusClaimShowsTheGrantedAmount()
	{
		using (Host h = new Host())
		{
			// Claiming shows the granted 35 and sets the bonus count back to 0.
			string strOut = h.Run("SceneArena", "frames 5\nclick arena_bonus/bt_claim\nframes 8\nshow itemDisplayEffect(Clone)\nshow arena_bonus/text_num");
			Assert.Contains("itemDisplayEffect(Clone)/text_num: X 35", strOut);
			Assert.Contains("arena_bonus/text_num: 0", strOut);
		}
	}
}
