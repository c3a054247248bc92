/*
 * Exercises the guild scene through Host runs, reading the printed UI and the game server's
 * request log, and checks the rules under those dialogs in this process. GuildTests stays out of
 * the Game collection because each Host run is its own process with its own data folder.
 * GuildRuleTests shares the in-process game state, so it joins that collection. Info and Upgrade
 * are the object paths that the command scripts click and show.
 */
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The guild scene's info dialog and the dialogs it opens, and the guild shop, with the game
/// server stand-in's replies.
/// </summary>
public class GuildTests
{
	const string Info = "dialog_guild_info(Clone)";
	const string Upgrade = "dialog_guild_upgrade(Clone)/DLG";

	[Fact]
	public void InfoShowsTheGuildAndEditCheckInAndLeaveSendTheirRequests()
	{
		using (Host h = new Host())
		{
			// The script shows the dialog, types a new description, confirms and saves it, checks
			// in, shows the reward, then leaves and confirms the prompt.
			string strOut = h.Run("SceneGuild", "frames 5\nshow " + Info + "\nset " + Info + "/input_field/Dialog/input_FieldIntroduction Raid at nine.\n"
				+ "send " + Info + " CBDoneEdit\nclick " + Info + "/bt_save_message\nframes 3\nclick " + Info + "/bt_check_in\nframes 3\nshow itemDisplayEffect(Clone)\n"
				+ "click " + Info + "/bt_leave\nclick messageBoxCancel(Clone)/bt_ok\nframes 5");
			Assert.Contains("text_guild_name: Iron Wolves", strOut);
			Assert.Contains("text_rank: RANK 3", strOut);
			Assert.Contains("text_capacity: 18 / 30", strOut);
			Assert.Contains("bt_leave/text: DISBAND", strOut);
			// The request body carries the token and guild id from the shipped replies plus the
			// typed text.
			Assert.Contains("EditGuildMessage token=tok-local-1&guild_id=12&message=Raid at nine.", h.ServerLog.ToString());
			Assert.Contains("itemDisplayEffect(Clone)/text_name: Guild Banner", strOut);
			Assert.Contains("LeaveGuild token=tok-local-1&guild_id=12", h.ServerLog.ToString());
			// The scene line must appear exactly twice in this run's output.
			Assert.Equal(2, Regex.Matches(strOut, "scene: SceneGuild").Count);

			// Overriding GuildHome with have_guild false changes only the reply file used by the
			// next run.
			h.Reply("GuildHome", "{\"status\":\"1\",\"data\":{\"have_guild\":false}}");
			strOut = h.Run("SceneGuild", "frames 5");
			Assert.Equal(2, Regex.Matches(strOut, "scene: SceneGuild").Count);
			// ServerLog collects requests from both runs, so this count includes the first run's
			// GuildHome requests.
			Assert.Equal(2, Regex.Matches(h.ServerLog.ToString(), "GuildHome").Count);
		}
	}

	[Fact]
	public void EmblemPickerShowsEveryEmblemAndSendsTheTappedOne()
	{
		using (Host h = new Host())
		{
			string strOut = h.Run("SceneGuild", "frames 5\nclick " + Info + "/guild_icon\nframes 3\nshow guild_dialog_list(Clone)/list\n"
				+ "click guild_dialog_list(Clone)/list/guild_pic_icon(Clone)\nclick guild_dialog_list(Clone)/guild_back\nframes 3");
			// The regex counts lines that end at an icon name, with or without a carriage return,
			// so it counts one line for each listed icon.
			Assert.Equal(49, Regex.Matches(strOut, "guild_pic_icon\\(Clone\\)\r?\n").Count);
			// Tapping the first icon sends emblem 1.
			Assert.Contains("SetGuildEmblem token=tok-local-1&guild_id=12&emblem=1", h.ServerLog.ToString());
		}
	}

	[Fact]
	public void UpgradeDialogShowsMaterialsTabsAndRedrawsAfterUpgrade()
	{
		using (Host h = new Host())
		{
			// Opens the upgrade dialog on its materials tab, upgrades, shows the materials and
			// upkeep tabs, then closes back to the info dialog.
			string strOut = h.Run("SceneGuild", "frames 5\nclick " + Info + "/bt_upgrade\nframes 4\nclick " + Upgrade + "/bottom_bar/bt_material\nshow " + Upgrade + "\nclick " + Upgrade + "/upgrade_info/bt_upgrade\nframes 4\n"
				+ "click " + Upgrade + "/bottom_bar/bt_material\nshow " + Upgrade + "/dialog_material\nclick " + Upgrade + "/bottom_bar/bt_upkeep\nshow " + Upgrade + "/dialog_upkeep\n"
				+ "click " + Upgrade + "/bt_close\nframes 4\nshow " + Info + "/text_guild_lv");
			Assert.Contains("img_mat_1/text_num: 3/2", strOut);
			Assert.Contains("img_mat_2/text_num: 11/10", strOut);
			// Before the upgrade two material slots are filled and the third is hidden.
			Assert.Contains("img_mat_3 (hidden)", strOut);
			Assert.Contains("dialog_buff/text_buff_1 (hidden): atk 5", strOut);
			Assert.Matches("text_time: Upkeep in \\d+ days", strOut);
			Assert.Contains("UpgradeGuild token=tok-local-1&guild_id=12", h.ServerLog.ToString());
			Assert.Contains("dialog_material/text_item_1: Iron Ore X 1", strOut);
			// Only the output after the last material listing is searched, so a second item
			// printed before the upgrade cannot satisfy the check.
			Assert.DoesNotContain("dialog_material/text_item_2:", strOut.Substring(strOut.LastIndexOf("dialog_material/text_item_1:")));
			Assert.Contains("dialog_upkeep/img_mat_1/text_num: 1/4", strOut);
			// Closing the upgrade dialog redraws the info dialog at level 2.
			Assert.Contains(Info + "/text_guild_lv: Lv. 2", strOut);
		}
	}

	[Fact]
	public void ShopListsTheGuildItemsAndABuyRefreshesIt()
	{
		using (Host h = new Host())
		{
			// CheckUpdateItemSlot false fills the list, and the buy goes through the shared buy
			// dialog.
			string strOut = h.Run("GuildShopBox", "send GuildShopBox CheckUpdateItemSlot false\nframes 3\nshow GuildShopBox/list\n"
				+ "click GuildShopBox/list/guild_shop_item_box(Clone)/bt_buy\nclick dialogBuy(Clone)/bt_buy\nframes 4");
			Assert.Contains("text_name: Guild Banner", strOut);
			Assert.Contains("text_lock: Guild Lv 2", strOut);
			Assert.DoesNotContain("Guild Crown", strOut);
			Assert.Contains("BuyItem token=tok-local-1&item_id=9&shop=guild", h.ServerLog.ToString());
			// There are two GuildShop requests: one for the first list and one for the refresh
			// after buying.
			Assert.Equal(2, Regex.Matches(h.ServerLog.ToString(), "GuildShop token").Count);
		}
	}
}

/// <summary>
/// The rules under the guild dialogs, run in this process.
/// </summary>
[Collection("Game")]
public class GuildRuleTests
{
	/// <summary>
	/// Builds an info dialog from inline guild JSON in which only the position varies, then types
	/// into the description and confirms, so callers can see how the edit was handled.
	/// </summary>
	static GuildInfoDialog ShowInfo(int nPos)
	{
		Game.Start();
		GuildInfoDialog dlg = new GameObject("info").AddComponent<GuildInfoDialog>();
		dlg.CheckUpdateGuildInfo(JsonMapper.ToObject("{\"guild_info\":{\"guild_id\":3,\"name\":\"G\",\"emblem_id\":2,\"rank\":{\"rank\":0},\"desc\":\"d\","
			+ "\"num_member\":1,\"max_member\":10,\"point\":0,\"level\":1,\"num_request\":0},\"myinfo\":{\"pos\":" + nPos + "}}"));
		Game.Frames(3);
		dlg.transform.Find("input_field/Dialog/input_FieldIntroduction").GetComponent<InputField>().text = "changed";
		dlg.CBDoneEdit();
		return dlg;
	}

	[Fact]
	public void OnlyAPositionAboveMemberMayEditTheDescription()
	{
		GuildInfoDialog dlg = ShowInfo(0);
		Assert.False(dlg.transform.Find("bt_save_message").gameObject.activeSelf);
		// Position 0 hides the save button and position 2 shows it.
		dlg = ShowInfo(2);
		Assert.True(dlg.transform.Find("bt_save_message").gameObject.activeSelf);
		// After one more frame the description field can no longer be edited, even at position 2.
		Game.Frames(1);
		Assert.False(dlg.transform.Find("input_field/Dialog/input_FieldIntroduction").GetComponent<InputField>().interactable);
	}

	[Fact]
	public void MaterialsSumStacksAcrossSlots()
	{
		Game.Start();
		GuildItemInvetoryData inv = new GuildItemInvetoryData();
		// The inventory holds two stacks of item 4, with 4 and 6 pieces, and one of item 9, in
		// three slots.
		inv.Load(JsonMapper.ToObject("[{\"itid\":\"4\",\"n\":4,\"ivid\":\"a\"},{\"itid\":\"9\",\"n\":1,\"ivid\":\"b\"},{\"itid\":\"4\",\"n\":6,\"ivid\":\"c\"}]"), new JsonData(8));
		// Stacks of the same id add up, so 4 + 6 = 10; an id with no stack gives 0.
		Assert.Equal(10, inv.getNumItm("4"));
		Assert.Equal(0, inv.getNumItm("10"));
		Assert.Equal(3, inv.getNumItmSlotUse());
		// The static lookups read the shipped tables, and the (0, 4) pair yields no icon.
		Assert.Equal("4", GuildItemInvetoryData.GetUpgradeItmUse(1, 1));
		Assert.Equal(10, GuildItemInvetoryData.GetUpgradeItemIdNumUse(1, 1));
		Assert.Null(GuildItemInvetoryData.GetUpgradeItmIcon(0, 4));
	}
}
