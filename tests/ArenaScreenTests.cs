/*
 * Builds the arena's pre-match screen and victory dialog on new objects after Game.Start, sets the
 * static GamePlay fields they read, runs one frame with Game.Frames and checks the texts, sprites
 * and callback they produce.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The arena's pre-match screen and victory dialog, which the battle opens.
/// </summary>
[Collection("Game")]
public class ArenaScreenTests
{
	[Fact]
	public void PreMatchShowsBothLineups()
	{
		Game.Start();
		GamePlay.m_jsRival = JsonMapper.ToObject("{\"dn\":\"Rook\",\"lv\":14}");
		// Two rival characters with cids he1 and he2, so rival slots 1 and 2 get sprites and slot
		// 3 stays empty.
		GameCharacter[] arRival = new GameCharacter[2];
		for (int i = 0; i < arRival.Length; i++)
		{
			CharacterSlot cs = new CharacterSlot();
			cs.SetJSON(JsonMapper.ToObject("{\"cid\":\"he" + (i + 1) + "\",\"lv\":14}"));
			arRival[i] = new GameObject("rival").AddComponent<GameCharacter>();
			arRival[i].SetCharacter(cs);
		}
		ArenaStart screen = new GameObject("ArenaStart").AddComponent<ArenaStart>();
		screen.SetRival(arRival);
		Game.Frames(1);
		Assert.Equal("Rook", screen.transform.Find("border_rival/text_r_name").GetComponent<Text>().text);
		Assert.Equal("Tester", screen.transform.Find("border_player/text_name").GetComponent<Text>().text);
		Assert.NotNull(screen.transform.Find("border_player/char_3").GetComponent<Image>().sprite);
		Assert.Null(screen.transform.Find("border_player/char_4").GetComponent<Image>().sprite);
		Assert.NotNull(screen.transform.Find("border_rival/char_r_2").GetComponent<Image>().sprite);
		Assert.Null(screen.transform.Find("border_rival/char_r_3").GetComponent<Image>().sprite);
	}

	[Fact]
	public void VictoryOkRunsItsCallbackOnceAndShowsTheTaunt()
	{
		Game.Start();
		GamePlay.s_nArenaResultPoint = 25;
		ArenaVictoryDLG dlg = new GameObject("ArenaVictoryDLG").AddComponent<ArenaVictoryDLG>();
		int nOk = 0;
		dlg.m_acOKCallBack = () => nOk++;
		Game.Frames(1);
		GameObject goOk = dlg.transform.Find("popUp_playerLV/bt_ok/bt_ok").gameObject;
		// Sent twice so the test can prove the OK callback runs only once: nOk must end at 1.
		goOk.SendMessage("OnMouseUp");
		goOk.SendMessage("OnMouseUp");
		Assert.Equal(1, nOk);
		// The coin text must show the 25 put in s_nArenaResultPoint.
		Assert.Contains("25", dlg.transform.Find("popUp_playerLV/icon/text_arena_coin").GetComponent<TypogenicText>().Text);
		Assert.NotEqual(string.Empty, dlg.transform.Find("taunt_box").GetComponent<TauntShow>().GetComponentInChildren<TypogenicText>().Text);
	}
}
