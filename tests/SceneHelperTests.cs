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
			Screen.width = 1920;
			Screen.height = 1080;
		}
	}
}
