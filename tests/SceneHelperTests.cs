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
}
