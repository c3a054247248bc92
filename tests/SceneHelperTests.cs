/*
 * Checks small scene helpers in this process: ClearScene's hand-off to the next scene, dialog
 * scaling by aspect ratio, the battle map's fog, ambient light and camera dimming, the element
 * arrow, billboard placement, the effects render queue and UiClick's callback. The test that
 * changes the shared Screen size restores it in finally.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The scene helpers, on the engine stand-in.
/// </summary>
[Collection("Game")]
public class SceneHelperTests
{
	[Fact]
	public void ClearSceneGoesOnToTheNextSceneAfterItsClear()
	{
		Game.Start();
		// ClearScene reads the target scene from a static; after four frames that scene is active
		// and the clear count is back to 0.
		ClearScene.strNextScene = "SceneTitle";
		new GameObject("ClearScene").AddComponent<ClearScene>();
		Game.Frames(4);
		Assert.Equal("SceneTitle", SceneManager.GetActiveScene().name);
		Assert.Equal(0, ClearScene.nNumClear);
	}

	[Fact]
	public void DialogsScaleByTheScreenRatio()
	{
		Game.Start();
		DialogScaler scaler = new GameObject("dialog").AddComponent<DialogScaler>();
		scaler.m_fSizeForRatio3_2 = 0.95f;
		try
		{
			// 1024x768 is 4:3 and scales to 0.9, 960x640 is 3:2 and uses m_fSizeForRatio3_2, and
			// the wider 2400x1080 stays at 1.
			Screen.width = 1024;
			Screen.height = 768;
			scaler.StartScale();
			Assert.Equal(0.9f, scaler.transform.localScale.x);
			Screen.width = 960;
			Screen.height = 640;
			scaler.StartScale();
			Assert.Equal(0.95f, scaler.transform.localScale.y);
			Screen.width = 2400;
			Screen.height = 1080;
			scaler.StartScale();
			Assert.Equal(1f, scaler.transform.localScale.z);
		}
		finally
		{
			// Every test shares the Screen size, so it goes back to 1920x1080.
			Screen.width = 1920;
			Screen.height = 1080;
		}
	}

	[Fact]
	public void TheBattleMapSetsFogAndAmbientAndFadesTheCamera()
	{
		Game.Start();
		GameBattleMap map = new GameObject("map").AddComponent<GameBattleMap>();
		map.m_bFog = true;
		map.m_clFog = Color.red;
		map.m_clAmbient = Color.blue;
		map.m_gCam = new GameObject("camera").AddComponent<GameCamera>();
		Game.Frames(1);
		Assert.True(RenderSettings.fog);
		Assert.Equal(Color.red, RenderSettings.fogColor);
		Assert.Equal(Color.blue, RenderSettings.ambientLight);

		// DimColor brings the camera's m_fDim to 0.7 within 120 frames, and EnableMap brings it
		// back to 0.
		map.DimColor();
		Game.Frames(120);
		Assert.Equal(0.7f, map.m_gCam.m_fDim);
		map.EnableMap();
		Game.Frames(120);
		Assert.Equal(0f, map.m_gCam.m_fDim);
		map.ShowFog(false);
		Assert.False(RenderSettings.fog);
	}

	[Fact]
	public void TheArrowShowsTheElementAdvantage()
	{
		Game.Start();
		ArrowCursor arrow = new GameObject("arrow_cursor").AddComponent<ArrowCursor>();
		GameCharacter fire = GameAITests.Char("he1", 1f);
		System.Func<string> shown = () => string.Join(",", new[] { "arrow", "arrow_g", "arrow_y", "arrow_b" }.Where(s => arrow.transform.Find(s).gameObject.activeSelf));
		// he1 against he4 shows the green arrow, the reverse shows the plain one, and he1 against
		// mo6 shows the yellow one; SetArrowColor(100) switches to the blue one.
		arrow.SetAdventage(fire, GameAITests.Char("he4", 1f));
		Assert.Equal("arrow_g", shown());
		arrow.SetAdventage(GameAITests.Char("he4", 1f), fire);
		Assert.Equal("arrow", shown());
		arrow.SetAdventage(fire, GameAITests.Char("mo6", 1f));
		Assert.Equal("arrow_y", shown());
		arrow.SetArrowColor(100);
		Assert.Equal("arrow_b", shown());
	}

	[Fact]
	public void ABillboardFacesTheCameraAtItsOffset()
	{
		Game.Start();
		Camera.main.transform.position = new Vector3(10, 5, 10);
		GameObject parent = new GameObject("hero");
		parent.transform.position = new Vector3(0, 0, 10);
		GameBillboard board = new GameObject("hp_bar").AddComponent<GameBillboard>();
		board.transform.SetParent(parent.transform);
		board.fDrawOffset = 2f;
		Game.Frames(1);
		// From the parent at (0,0,10) the camera lies along (10,5,0), whose length is √125 ≈
		// 11.18, so two units in that direction give (1.789, 0.894).
		Assert.Equal(1.789f, board.transform.position.x, 2);
		Assert.Equal(0.894f, board.transform.position.y, 2);
		Assert.Equal(-90f, board.transform.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void EffectsDrawInTheTransparentQueue()
	{
		Game.Start();
		GameObject fx = new GameObject("fx");
		fx.AddComponent<Renderer>();
		fx.AddComponent<SetRenderQueue>();
		// 3000 is the engine's transparent render queue.
		Assert.Equal(3000, fx.GetComponent<Renderer>().materials[0].renderQueue);
	}

	[Fact]
	public void AUiClickCallsItsCallbackWhenItHasOne()
	{
		Game.Start();
		UiClick click = new GameObject("bt").AddComponent<UiClick>();
		GameObject clicked = null;
		// A click with no callback set must not throw; once a callback is set, it receives the
		// clicked object.
		Assert.Null(Record.Exception(() => click.OnPointerClick(null)));
		click.m_acClick = go => clicked = go;
		click.OnPointerClick(null);
		Assert.Same(click.gameObject, clicked);
	}
}
