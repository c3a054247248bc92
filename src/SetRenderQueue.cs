/*
 * On Awake, copies m_queues[i] into the render queue of the renderer's i-th material, stopping at
 * whichever array is shorter.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {
	
	[SerializeField]
	protected int[] m_queues = new int[]{3000};
	
	protected void Awake() {
		Material[] materials = GetComponent<Renderer>().materials;
		for ( int i  = 0; i < materials.Length && i  < m_queues.Length; ++i ) {
			materials[i].renderQueue = m_queues[i];
		}
	}
	
}
