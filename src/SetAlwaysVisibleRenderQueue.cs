/*
 * Overrides the render queue of a renderer's materials once in Awake, trying a particle system's
 * renderer first. Materials are paired with m_queues by index.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetAlwaysVisibleRenderQueue")]
public class SetAlwaysVisibleRenderQueue : MonoBehaviour {
	protected void Awake() {
		ParticleSystem particles = GetComponent<ParticleSystem>();
		if (particles != null) {
			// sharedMaterials edits the material assets themselves, so every renderer that uses
			// them picks up the new queue.
			Material[] materials = particles.GetComponent<Renderer>().sharedMaterials;
			for (int i = 0; i < materials.Length && i < m_queues.Length; i++) {
				materials[i].renderQueue = m_queues[i];
			}
		} else if(GetComponent<Renderer>() != null) {
			Material[] materials = GetComponent<Renderer>().sharedMaterials;
			for(int i = 0; i < materials.Length && i < m_queues.Length; i++) {
				materials[i].renderQueue = m_queues[i];
			}
		}
	}
	
	[SerializeField]
	protected int[] m_queues = new int[1];
}
