using UnityEngine;

/// <summary>
/// Runs the tutorial story of the current scene; while it runs, input outside it is locked.
/// </summary>
public class StoryRuntime
{
	static StoryRuntime s_story;
	bool m_bRun;

	public static StoryRuntime Get()
	{
		if (s_story == null)
			s_story = new StoryRuntime();
		return s_story;
	}

	/// <summary>
	/// True while a story runs and waits for something other than this button.
	/// </summary>
	public bool IsLock(string strButton)
	{
		return m_bRun && StorySystem.s_strWaitMessage != strButton;
	}

	public bool IsLockMode()
	{
		return m_bRun;
	}

	public void RunStory()
	{
		m_bRun = StorySystem.s_strWaitMessage != string.Empty;
	}

	public void StopStory()
	{
		m_bRun = false;
	}

	public void Update()
	{
		if (m_bRun && StorySystem.s_strWaitMessage == string.Empty)
			m_bRun = false;
	}
}
