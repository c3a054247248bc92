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
		input.m_bEnable = true;
		Game.Frames(2);
		Assert.True(input.m_bEnable);
		try
		{
			GamePlay.s_bVisitFriendMode = true;
			Game.Frames(1);
			Assert.False(input.m_bEnable);
			Assert.True(go.activeSelf);
			control.m_bVisible = false;
			Game.Frames(1);
			Assert.False(go.activeSelf);
		}
		finally
		{
			GamePlay.s_bVisitFriendMode = false;
		}
	}
}
