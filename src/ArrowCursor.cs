/*
 * Shows one of four colored arrows for the elemental matchup between a player character and a
 * target. SetAdventage asks the player for its element advantage over the target and hands the
 * result to SetArrowColor.
 */
using UnityEngine;

public class ArrowCursor : MonoBehaviour
{
	GameCharacter m_player;
	GameCharacter m_target;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void SetAdventage(GameCharacter gcPlayer,GameCharacter gcTarget)
	{
		m_player = gcPlayer;
		m_target = gcTarget;

		// ELEMENT
		int nAdvent = m_player.GetElementAdventage(m_target);
		SetArrowColor(nAdvent);
	}
	/// <summary>
	/// Exactly one arrow is left active. 100 shows arrow_b and must be checked before the positive
	/// case, which it would otherwise fall into; other positive values show arrow_g, negative
	/// values show arrow, and 0 shows arrow_y.
	/// </summary>
	public void SetArrowColor(int nMode)
	{
		if (nMode == 100) {
			transform.Find("arrow").gameObject.SetActive(false);
			transform.Find("arrow_g").gameObject.SetActive(false);
			transform.Find("arrow_y").gameObject.SetActive(false);
			transform.Find("arrow_b").gameObject.SetActive(true);
		} else if (nMode > 0) {
			transform.Find("arrow").gameObject.SetActive(false);
			transform.Find("arrow_g").gameObject.SetActive(true);
			transform.Find("arrow_y").gameObject.SetActive(false);
			transform.Find("arrow_b").gameObject.SetActive(false);
		} else if (nMode < 0) {
			transform.Find("arrow").gameObject.SetActive(true);
			transform.Find("arrow_g").gameObject.SetActive(false);
			transform.Find("arrow_y").gameObject.SetActive(false);
			transform.Find("arrow_b").gameObject.SetActive(false);
		} else {
			transform.Find("arrow").gameObject.SetActive(false);
			transform.Find("arrow_g").gameObject.SetActive(false);
			transform.Find("arrow_y").gameObject.SetActive(true);
			transform.Find("arrow_b").gameObject.SetActive(false);
		}
	}
}
