/*
 * Drives the summon and underworld scenes from their start through Host scripts. Each test checks
 * the printed scene output and the request lines in h.ServerLog, which hold a request name
 * followed by its form fields. Canned server replies shape each case. h.Reply swaps in an edited
 * UnderWorldStageList body, and h.NoReply withholds a reply. Tests reuse one Host across several
 * runs, so the server log and saved state build up between steps. The assertions on earlier
 * requests still hold after later runs.
 */
using Xunit;

/// <summary>
/// The summon and underworld scenes from the start, with the game server stand-in's replies.
/// </summary>
public class SummonUnderWorldTests
{
	/// <summary>
	/// Object paths are slash-separated from the scene root; these prefixes keep the long scripts
	/// readable.
	/// </summary>
	const string Ui = "SceneSummon/SummonUI/";
	/// <summary>
	/// (Clone) marks an object built at run time from a prefab, here the first gate in the list.
	/// </summary>
	const string Gate = "SceneUnderWorld/underworldMain/gate_list/list/gate_item(Clone)";
	const string Box = "UnderWorldBox(Clone)";

	[Fact]
	public void SummonsSendTheirIdsAndShowTheHeroes()
	{
		using (Host h = new Host())
		{
			// Picks the second stone, then the ten-summon button; the plain click afterwards
			// dismisses whatever the summon put up before the result UI is shown.
			string strOut = h.Run("SceneSummon", "frames 3\nshow " + Ui + "Button Stone/bt_stone_2\nclick " + Ui + "Button Stone/bt_stone_2\nframes 3\n"
				+ "click " + Ui + "Button Summon/bt_summon_10\nframes 3\nclick\nframes 2\nshow SceneSummon/SummonResultUI");
			Assert.Contains("bt_stone_2/text_name: Silver Stone", strOut);
			// The chosen stone decides summon_id, so bt_stone_2 sends silver.
			Assert.Contains("Summon token=tok-local-1&summon_id=silver&type=3", h.ServerLog.ToString());
			Assert.Contains("SummonResultUI/hero_1/text_name: Healer", strOut);
			Assert.Contains("SummonResultUI/hero_3/text_name: Knight", strOut);

			// Choosing bt_stone_4 must change the single-summon button, whose price then reads
			// 100.
			strOut = h.Run("SceneSummon", "frames 3\nclick " + Ui + "Button Stone/bt_stone_4\nframes 3\nshow " + Ui + "Button Summon/bt_summon");
			Assert.Contains("bt_summon/text_price: 100", strOut);

			// The free and legendary buttons each send their own summon_id and type, checked in
			// the log below.
			h.Run("SceneSummon", "frames 3\nclick " + Ui + "summon_freedraw/bt_summon_freedraw\nframes 3");
			h.Run("SceneSummon", "frames 3\nclick " + Ui + "summon_legendrary/bt_summon_legendrary\nframes 3");
			Assert.Contains("summon_id=free&type=2", h.ServerLog.ToString());
			Assert.Contains("summon_id=legen&type=1", h.ServerLog.ToString());

			// The next Summon request gets no reply. The scene must then show the cannot-reach
			// message and leave SummonResultUI hidden.
			h.NoReply("Summon");
			strOut = h.Run("SceneSummon", "frames 3\nclick " + Ui + "summon_legendrary/bt_summon_legendrary\nframes 3\nshow messageBox(Clone)\nshow SceneSummon/SummonResultUI");
			Assert.Contains("text_desc: Cannot reach the server.", strOut);
			Assert.Contains("SceneSummon/SummonResultUI (hidden)", strOut);
		}
	}

	[Fact]
	public void GatesOpenTheirStagesAndAPickedStageGoesToBattle()
	{
		using (Host h = new Host())
		{
			// Opens a gate, closes its stage box, reopens it, picks the first stage's fight button
			// and presses go. The chain has to end in the battle scene.
			string strOut = h.Run("SceneUnderWorld", "frames 5\nshow " + Gate + "\nclick " + Gate + "\nframes 5\nshow " + Box + "\nclick " + Box + "/DLG/bt_close\nframes 3\n"
				+ "show SceneUnderWorld/underworldMain\nclick " + Gate + "\nframes 5\nclick " + Box + "/list/UnderWorldBar(Clone)/bt_fight_0\nframes 2\n"
				+ "click SceneUnderWorld/UnderWorldPrepareBattleWindows/bt_go\nframes 3");
			Assert.Contains("gate_item(Clone)/text_title: Frost Gate", strOut);
			Assert.Contains("UnderWorldStageList token=tok-local-1&area_id=a1&confirm=0", h.ServerLog.ToString());
			Assert.Contains(Box + "/DLG/haeder_bar/text: EMBER GATE", strOut);
			Assert.Contains("player_info/text_name: Abyss", strOut);
			Assert.Contains("bt_fight_0/text_energy: 8", strOut);
			// The gate list must print with nothing after it on the line, i.e. without a hidden or
			// absent marker, after the box was closed.
			Assert.Matches("SceneUnderWorld/underworldMain/gate_list\r?\n", strOut);
			Assert.Contains("scene: SceneBattle", strOut);
		}
	}

	/// <summary>
	/// Read once when the class loads; the path climbs four levels from the test output folder to
	/// the reply files.
	/// </summary>
	static readonly string s_strStageReply = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "../../../../stubs/GameServer/replies/UnderWorldStageList.json"));

	/// <summary>
	/// strExpire and strOffer replace exact substrings of the stored reply. string.Replace returns
	/// the text unchanged when a substring is absent, so any spacing change in the file would
	/// silently leave the default reply in place.
	/// </summary>
	static string OpenGate(Host h, string strExpire, string strOffer, string strCommands)
	{
		h.Reply("UnderWorldStageList", s_strStageReply.Replace("\"mode\": 0, \"opened\": true, \"error_code\": 0", strExpire)
			.Replace("\"enable\": true, \"diamond_use\": 50", strOffer));
		return h.Run("SceneUnderWorld", "frames 5\nclick " + Gate + "\nframes 5\n" + strCommands);
	}

	[Fact]
	public void AClosedGateTakesAKeyOrDiamondsAsTheReplyAndSaveDecide()
	{
		using (Host h = new Host())
		{
			// The save holds one silver key, no golden key and 120 diamonds.
			string strOut = OpenGate(h, "\"mode\": 1, \"opened\": false, \"error_code\": 0", "\"enable\": true, \"diamond_use\": 50",
				"show messageBoxCancel(Clone)\nclick messageBoxCancel(Clone)/bt_ok\nframes 3\nshow " + Box);
			Assert.Contains("text_header: Silver key", strOut);
			Assert.Contains("area_id=a1&confirm=1", h.ServerLog.ToString());
			Assert.Contains(Box + " (absent)", strOut);

			// mode 2 offers diamonds: the prompt quotes the 50-diamond cost and confirming sends
			// confirm=2.
			strOut = OpenGate(h, "\"mode\": 2, \"opened\": false, \"error_code\": 0", "\"enable\": true, \"diamond_use\": 50",
				"show messageBoxCancel(Clone)\nclick messageBoxCancel(Clone)/bt_ok\nframes 3");
			Assert.Contains("text_desc: Open the gate for 50 diamonds? 3 left today.", strOut);
			Assert.Contains("area_id=a1&confirm=2", h.ServerLog.ToString());

			// A 500-diamond cost exceeds the saved 120, so the first OK leads to a shortage
			// prompt. Its OK opens the shop list.
			strOut = OpenGate(h, "\"mode\": 2, \"opened\": false, \"error_code\": 0", "\"enable\": true, \"diamond_use\": 500",
				"click messageBoxCancel(Clone)/bt_ok\nframes 2\nshow messageBoxCancel(Clone)\nclick messageBoxCancel(Clone)/bt_ok\nframes 3\nshow ShopBuyList(Clone)");
			Assert.Contains("text_header: Not enough diamonds", strOut);
			Assert.Contains("brivania_bar(Clone)/text_diamond: 60", strOut);

			// With the diamond offer disabled, only a plain message about the missing golden key
			// appears.
			strOut = OpenGate(h, "\"mode\": 2, \"opened\": false, \"error_code\": 0", "\"enable\": false, \"diamond_use\": 50", "show messageBox(Clone)");
			Assert.Contains("text_header: No golden key", strOut);

			// An opened reply with error_code 1 still reports a diamond shortage and opens no box.
			strOut = OpenGate(h, "\"mode\": 2, \"opened\": true, \"error_code\": 1", "\"enable\": true, \"diamond_use\": 50", "show messageBoxCancel(Clone)\nshow " + Box);
			Assert.Contains("text_header: Not enough diamonds", strOut);
			Assert.Contains(Box + " (absent)", strOut);

			// An opened gate without error shows its box with a running time count.
			strOut = OpenGate(h, "\"mode\": 2, \"opened\": true, \"error_code\": 0", "\"enable\": true, \"diamond_use\": 50", "show " + Box + "/DLG/text_time");
			Assert.Contains(Box + "/DLG/text_time/text_timecount:", strOut);
		}
	}

	[Fact]
	public void TheKeyPromptHoldsTapsOnTheGatesBehindIt()
	{
		using (Host h = new Host())
		{
			// A second gate click while the key prompt is up must be ignored.
			OpenGate(h, "\"mode\": 1, \"opened\": false, \"error_code\": 0", "\"enable\": true, \"diamond_use\": 50",
				"click " + Gate + "\nframes 5\nclick messageBoxCancel(Clone)/bt_ok\nframes 3");
			// Exactly one confirm=0 request proves that the second gate click never reached the
			// server.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(h.ServerLog.ToString(), "confirm=0"));
			Assert.Contains("area_id=a1&confirm=1", h.ServerLog.ToString());
		}
	}
}
