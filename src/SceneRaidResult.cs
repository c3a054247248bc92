/*
 * Raid result scene that runs the SceneManage base start and per-frame work, and stops both
 * overrides early while ABLoader reports the asset bundles as not ready.
 */
using UnityEngine;

/// <summary>
/// SceneRaidResult class is raid result scene
/// </summary>
public class SceneRaidResult : SceneManage
{
    /// <summary>
	/// SceneRaidResult constructor
	/// </summary>
    public SceneRaidResult() { }

    /// <summary>
    /// Start this instance and check if ABLoader is ready till return 
    /// </summary>
    public override void Start() 
	{ 
		base.Start(); 
        if (!ABLoader.IsReady()) return;
    }

    /// <summary>
    ///This function is called every frame if the MonoBehaviour is enabled,
    ///and returns early while ABLoader is not ready
    /// </summary>
    protected override void Update() { 
		base.Update(); 
        if (!ABLoader.IsReady()) return;
    }
}
