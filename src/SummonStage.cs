using UnityEngine;

/// <summary>
/// The stage of the summon scene. PlaySummon runs the summon show for SUMMON_TIME seconds and then
/// has the scene show its result; Skip ends a running show at once. LoadModel puts a hero's model
/// on the stage.
/// </summary>
public class SummonStage : MonoBehaviour
{
	const float SUMMON_TIME = 3f;
	public SceneSummon m_pScene;
	public GameObject m_goModel;
	bool m_bPlaying;

	public void PlaySummon()
	{
		m_bPlaying = true;
		GetComponent<Animator>().Play("summon");
		Invoke("EndSummon", SUMMON_TIME);
	}

	public bool Skip()
	{
		if (!m_bPlaying)
			return false;
		CancelInvoke("EndSummon");
		EndSummon();
		return true;
	}

	void EndSummon()
	{
		m_bPlaying = false;
		m_pScene.ShowSummonedResult();
	}

	public void LoadModel(CharacterSlot cSlot, bool bPlayShow)
	{
		if (m_goModel != null)
			Destroy(m_goModel);
		m_goModel = (GameObject)Instantiate(Resources.Load("Characters/" + cSlot.CharData.Prefab), transform.position, Quaternion.identity);
		m_goModel.transform.parent = transform;
		if (bPlayShow)
			m_goModel.GetComponent<Animator>().Play("show");
	}
}
