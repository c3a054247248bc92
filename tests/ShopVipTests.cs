/*
 * Checks the shop's buy lists and the VIP list, both through Host runs and in this process. Shop
 * builds a ShopBuyList and switches it to one item kind. Texts reads a label from each shown row,
 * and Tap presses and releases a button across frames. The Host tests read the saved file to
 * confirm that a buy changed the player's gold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop's buy lists and the VIP list, from the start and in this process: the lists' kinds
/// are switched by the shop scene's tabs, which the prefabs hold.
/// </summary>
[Collection("Game")]
public class ShopVipTests
{
	/// <summary>
	/// The two frames let the list start before UpdateItemSlot switches its kind, and one more
	/// frame lets it draw.
	/// </summary>
	static ShopBuyList Shop(GameConst.TYPE_ITEM type)
	{
		Game.Start();
		ShopBuyList shop = new GameObject("shop").AddComponent<ShopBuyList>();
		Game.Frames(2);
		shop.UpdateItemSlot((int)type, true);
		Game.Frames(1);
		return shop;
	}

	static string[] Texts(Transform t, string strChild)
	{
		// Hidden rows are skipped, so the array holds only the shown rows, in child order.
		return t.Cast<Transform>().Where(r => r.gameObject.activeSelf).Select(r => r.Find(strChild).GetComponent<TypogenicText>().Text).ToArray();
	}

	static void Tap(Transform t)
	{
		// SendMessage calls the handlers by name, and the frames in between let the press and
		// release arrive on separate frames.
		t.gameObject.SendMessage("OnMouseDown");
		Game.Frames(1);
		t.gameObject.SendMessage("OnMouseUp");
		Game.Frames(2);
	}

	[Fact]
	public void EquipmentRowsOpenTheBuyDialogWhichSendsBuyItem()
	{
		using (Host h = new Host())
		{
			// Equipment rows sit in list while list2 stays hidden.
			string strOut = h.Run("ShopBuyList", "frames 3\nshow ShopBuyList\nclick ShopBuyList/list/item10/bt_buy\nframes 2\nshow dialogBuy(Clone)\nclick dialogBuy(Clone)/bt_buy\nframes 3\nshow dialogBuy(Clone)");
			Assert.Contains("ShopBuyList/list/item10/text_name: Iron Sword", strOut);
			Assert.Contains("ShopBuyList/list2 (hidden)", strOut);
			Assert.Contains("dialogBuy(Clone)/text_price: 500", strOut);
			Assert.Contains("BuyItem token=tok-local-1&item_id=1&shop=", h.ServerLog.ToString());
			// Spaces are stripped so the check holds however the save file is laid out.
			Assert.Contains("\"gold\":5100", h.UserFile("save.json").Replace(" ", string.Empty));
		}
	}

	[Fact]
	public void EachListKindShowsItsRows()
	{
		Transform list = Shop(GameConst.TYPE_ITEM.MATERIAL).transform;
		Assert.True(list.Find("list").gameObject.activeSelf);
		Assert.Equal(new[] { "Iron Ore" }, Texts(list.Find("list"), "text_name"));

		// The money and in-app kinds hide list and fill list2, with thousands separators in the
		// amounts.
		list = Shop(GameConst.TYPE_ITEM.MONEY).transform;
		Assert.False(list.Find("list").gameObject.activeSelf);
		Assert.Equal(new[] { "1,000", "5,000", "12,000" }, Texts(list.Find("list2"), "text_gold"));

		list = Shop(GameConst.TYPE_ITEM.INAPP).transform;
		Assert.Equal(new[] { "60", "660", "700" }, Texts(list.Find("list2"), "text_diamond"));
		Assert.True(list.Find("promo_tag").gameObject.activeSelf);
	}

	[Fact]
	public void AnUnpaidDiamondPackGrantsNothingAndSaysSo()
	{
		Transform list = Shop(GameConst.TYPE_ITEM.INAPP).transform;
		// Tapping the second diamond pack shows a Purchase message, while diamonds stay at 120 and
		// no purchase is running.
		Tap(list.Find("list2").GetChild(1).Find("bt_buy"));
		Assert.Equal("Purchase", GameObject.Find("messageBox(Clone)/text_header").GetComponent<TypogenicText>().Text);
		Assert.Equal(120, GamePlay.data.Player.Diamond);
		Assert.False(Purchase.IsPurchaseWorking());
	}

	[Fact]
	public void TheShopScenesMoneyTabBuysGoldAndKeepsTheReply()
	{
		using (Host h = new Host())
		{
			const string Tab = "frames 3\nsend SceneShop/ShopBuyList UpdateItemSlot 1 true\nframes 2\nclick SceneShop/ShopBuyList/list2/money_bar(Clone)/bt_buy\nframes 3\n";
			h.Run("SceneShop", Tab);
			Assert.Contains("BuyGold token=tok-local-1&shop_id=gold_1", h.ServerLog.ToString());
			Assert.Contains("\"gold\":10400", h.UserFile("save.json").Replace(" ", string.Empty));

			// With a status 0 reply, the same tab shows the server's message in the message box.
			h.Reply("BuyGold", "{\"status\":\"0\",\"message\":\"Not enough diamonds\"}");
			Assert.Contains("text_desc: Not enough diamonds", h.Run("SceneShop", Tab + "show messageBox(Clone)"));
		}
	}

	[Fact]
	public void TheVipListShowsEveryLevelAndThePlayersExp()
	{
		using (Host h = new Host())
		{
			string strOut = h.Run("VipListBox", "frames 3\nshow VipListBox\nclick VipListBox/list/vip_list_bar(Clone)\nshow VipListBox/vip_info");
			Assert.Contains("text_current_vip: VIP 2", strOut);
			Assert.Contains("vip_info/text_daily_offer_num: X 2", strOut);
			Assert.Contains("vip_info/text_name: VIP 1", strOut);
			Assert.Contains("text_current_vip_exp_max:  / 300 EXP", strOut);
			Assert.Contains("text_name: VIP 10", strOut);
		}
	}

	/// <summary>
	/// 49 points stay at level 0 with 50 to go; 50 points reach level 1 and restart the in-level
	/// count at 0; 5500 points give level 10, where both values are 5500.
	/// </summary>
	[Theory]
	[InlineData(49, 0, "VIP 0", 49, 50)]
	[InlineData(50, 1, "VIP 1", 0, 50)]
	[InlineData(5500, 10, "VIP 10", 5500, 5500)]
	public void VipLevelsTurnAtTheirExp(int nPoint, int nLevel, string strName, int nInLevel, int nToNext)
	{
		Game.Start();
		GamePlay.data.Player.VIPPOINT = nPoint;
		// The test expects building VIP from the vipdata table to set VIPLEVEL from the player's
		// VIPPOINT.
		VIP vip = new VIP(GameUtil.GetJsonFromFileResources("vipdata"));
		Assert.Equal(nLevel, GamePlay.data.Player.VIPLEVEL);
		Assert.Equal(strName, vip.CurrentVipName());
		Assert.Equal(nInLevel, vip.GetCurrentExpInCurentLevel());
		Assert.Equal(nToNext, vip.GetNextExpInCurentLevel());
	}
}
