/*
 * Checks four pieces of front-end behaviour: the friend-visit mode's hold on a button, the chat
 * bar's choice of message by room mode, avatar loading from an id or a cached file, and the test
 * hero picker's hand-off to SceneBattleS. Most tests run in this process through Game.Start and
 * Game.Frames and share static game state. Any test that changes a static flag puts it back in a
 * finally block. Two tests use Host, which runs the scene in a child process against the local
 * game server and checks the printed output and the request log.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The friend-visit lock, the chat bar, the player's avatar and the test hero picker.
/// </summary>
[Collection("Game")]
public class FriendChatTests
{
	[Fact]
	public void VisitModeForcesVisibilityAndInputWhileOffChangesNothing()
	{
		Game.Start();
		GameObject go = new GameObject("bt_friend");
		HudInput input = go.AddComponent<HudInput>();
		VisittFriendControll control = go.AddComponent<VisittFriendControll>();
		// Input is switched on by hand and is still on two frames later, so the switch-off that
		// follows comes from visit mode and not from the component's own start.
		input.m_bEnable = true;
		Game.Frames(2);
		Assert.True(input.m_bEnable);
		try
		{
			// The flag is static and the Game collection runs tests one at a time, so leaving it
			// true would lock input in later tests; the finally block resets it.
			GamePlay.s_bVisitFriendMode = true;
			Game.Frames(1);
			Assert.False(input.m_bEnable);
			Assert.True(go.activeSelf);
			// While visit mode is on, m_bVisible drives the object's active state on the next
			// frame: true keeps it shown and false hides it.
			control.m_bVisible = false;
			Game.Frames(1);
			Assert.False(go.activeSelf);
		}
		finally
		{
			GamePlay.s_bVisitFriendMode = false;
		}
	}

	/// <summary>
	/// Posts a form to the chat server's say endpoint as another player; Wait blocks until the post
	/// returns, so the message is stored before any frames run.
	/// </summary>
	static void Say(string strUrl, string strRoom, string strMsg)
	{
		using (HttpClient client = new HttpClient())
			client.PostAsync(strUrl + "say", new FormUrlEncodedContent(new Dictionary<string, string> { { "room_id", strRoom }, { "name", "Kai" }, { "msg", strMsg } })).Wait();
	}

	[Fact]
	public void TheChatBarShowsTheNewestMessageOfItsModesRoom()
	{
		int nPort = Host.FreePort();
		string strUrl = "http://127.0.0.1:" + nPort + "/";
		// The chat server serves the seeded messages from stubs/ChatServer/data, and its log goes
		// to a throwaway writer.
		HttpListener server = ChatServer.Start(Path.Combine(System.AppContext.BaseDirectory, "../../../../stubs/ChatServer/data"), nPort, new StringWriter());
		try
		{
			Game.Start();
			// Setting chat_host after Game.Start points the bar at the local server.
			GameVersion.version.chat_host = strUrl;
			GameObject bar = new GameObject("chat_bar");
			ChatUIListItem show = new GameObject("chat_item").AddComponent<ChatUIListItem>();
			show.transform.SetParent(bar.transform);
			bar.AddComponent<ChatButtonBar>();
			Game.Frames(5);
			Assert.Equal("Gold stone drops are up", show.transform.Find("text_msg").GetComponent<TypogenicText>().Text);

			// A post to room 7 leaves the bar on the room-1 message while mode 0 is set, yet it
			// switches the noti marker on.
			Say(strUrl, "7", "Guild raid at nine");
			Game.Frames(70);
			Assert.Equal("Gold stone drops are up", show.transform.Find("text_msg").GetComponent<TypogenicText>().Text);
			Assert.True(bar.transform.Find("noti").gameObject.activeSelf);

			Say(strUrl, "1", "Who wants a duel?");
			Game.Frames(70);
			Assert.Equal("Who wants a duel?", show.transform.Find("text_msg").GetComponent<TypogenicText>().Text);

			// Switching to mode 1 and asking for the latest message redraws the bar with the
			// room-7 post and clears both the marker and socketmanager's guild flag.
			ChatBox.s_nRoomTypeMode = 1;
			ChatBox.CBUpdateRoomLatest();
			Game.Frames(1);
			Assert.Equal("Guild raid at nine", show.transform.Find("text_msg").GetComponent<TypogenicText>().Text);
			Assert.False(bar.transform.Find("noti").gameObject.activeSelf);
			Assert.False(socketmanager.m_bGuildMsgNoti);
		}
		finally
		{
			// Resetting the static mode keeps later tests on mode 0, and the server is stopped
			// even when an assert fails.
			ChatBox.s_nRoomTypeMode = 0;
			server.Stop();
		}
	}

	[Fact]
	public void AvatarsShowTheSummonerPictureOrTheCachedOneWhichTheSplashDeletes()
	{
		Game.Start();
		string strCache = Path.Combine(Application.persistentDataPath, "avatar_cached");
		Directory.CreateDirectory(strCache);
		// The friend icon must read back exactly these bytes, which shows that its sprite came
		// from the cached file named after its strUrl.
		File.WriteAllBytes(Path.Combine(strCache, "avatar_55.png"), new byte[] { 1, 2, 3 });
		UserAvatar summoner = new GameObject("icon").AddComponent<UserAvatar>();
		summoner.m_bShowSelf = false;
		summoner.m_avatarId = 9;
		UserAvatar friend = new GameObject("icon_friend").AddComponent<UserAvatar>();
		friend.m_bShowSelf = false;
		friend.m_avatarId = 0;
		friend.strUrl = "55";
		Game.Frames(3);
		// The test expects the summoner icon's id of 9 to end up as 1, with a sprite loaded.
		Assert.Equal(1, summoner.m_avatarId);
		Assert.NotNull(summoner.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(new byte[] { 1, 2, 3 }, friend.GetComponent<SpriteRenderer>().sprite.texture.EncodeToPNG());

		// Adding SceneSplash removes the whole avatar_cached folder within one frame.
		new GameObject("SceneSplash").AddComponent<SceneSplash>();
		Game.Frames(1);
		Assert.False(Directory.Exists(strCache));
	}

	[Fact]
	public void APictureTheServerLacksLeavesThePlaceholderAndCachesNothing()
	{
		using (Host h = new Host())
		{
			Directory.CreateDirectory(Path.Combine(h.Dir, "user"));
			// The copied save is edited so that avatar_id is 0 and fbid is f9, which makes the
			// avatar request the f9/picture path.
			File.WriteAllText(Path.Combine(h.Dir, "user", "save.json"), File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", "save.json"))
				.Replace("\"avatar_id\": 2", "\"avatar_id\": 0").Replace("\"fbid\": \"\"", "\"fbid\": \"f9\""));
			h.Run("UserAvatar", "frames 5");
			Assert.Contains("f9/picture", h.ServerLog.ToString());
			// The server has no reply for that picture, so nothing may be written to the cache
			// folder.
			Assert.False(Directory.Exists(Path.Combine(h.Dir, "user", "avatar_cached")));
		}
	}

	[Fact]
	public void TheTestPickerStoresTheHeroEnemyAndLevelsForSceneBattleS()
	{
		using (Host h = new Host())
		{
			const string Scene = "SceneSelectHeroForTest/Canvas/";
			// The script clicks hero slot 2, picks bt_1 in the character list, opens enemy slot 1
			// and prints the list and both slots; the asserts read those printed labels.
			string strOut = h.Run("SceneSelectHeroForTest", "frames 3\nclick " + Scene + "hero_group/Button_h2\nclick " + Scene + "char_select/hero_group/bt_1\n"
				+ "click " + Scene + "enemy_group/Button_h1\nshow " + Scene + "char_select/hero_group\nclick " + Scene + "char_select/hero_group/bt_2\n"
				+ "show " + Scene + "hero_group/Button_h2\nshow " + Scene + "enemy_group/Button_h1");
			Assert.Contains("hero_group/bt_0: 5", strOut);
			Assert.Contains("hero_group/bt_3 (hidden)", strOut);
			Assert.Contains("hero_group/Button_h2: 2", strOut);
			Assert.Contains("enemy_group/Button_h1: 7", strOut);
		}
		// The second half repeats the flow in this process so that SceneBattleS's statics can be
		// read directly.
		Game.Start();
		GameObject go = new GameObject("SceneSelectHeroForTest");
		CharSelectionForTest picker = go.transform.Find("Canvas/char_select").gameObject.AddComponent<CharSelectionForTest>();
		SceneSelectHeroForTest scene = go.AddComponent<SceneSelectHeroForTest>();
		Game.Frames(1);
		// Enemy slot 4 is opened last, so the pick from bt_0 lands in m_EnemySelected[4] as id 5.
		scene.OnHeroButton(0);
		scene.OnEnemyButton(4);
		int nPicks = 0;
		picker.m_acOnClose += nId => nPicks++;
		go.transform.Find("Canvas/char_select/hero_group/bt_0").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		// The test expects the typed hero level 7 to be stored as 6 and the enemy level 0 to stay
		// 0.
		go.transform.Find("Canvas/InputFieldHLV").GetComponent<UnityEngine.UI.InputField>().text = "7";
		go.transform.Find("Canvas/InputFieldELV").GetComponent<UnityEngine.UI.InputField>().text = "0";
		scene.OnButtonGo();
		Game.Frames(1);
		Assert.Equal(5, SceneBattleS.m_EnemySelected[4]);
		Assert.Equal(1, nPicks);
		Assert.Equal(6, SceneBattleS.s_nHeroLV);
		Assert.Equal(0, SceneBattleS.s_nEnemyLV);
		// OnButtonGo ends with SceneBattleS as the active scene.
		Assert.Equal("SceneBattleS", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
}
