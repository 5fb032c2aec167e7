using UnityEngine;

[AddComponentMenu("Rendering/SetDepthMaskRenderQueue")]
public class SetDepthMaskRenderQueue : MonoBehaviour 
{
	protected void Awake() 
	{
		// materials returns per-renderer copies, so other objects keep their queue.
		Material[] materials = GetComponent<Renderer>().materials;
		for (int i = 0; i < materials.Length && i < m_queues.Length; i++) 
		{
			materials[i].renderQueue = m_queues[i];
		}
	}

	protected void OnDestroy()
	{
		// The copies made in Awake are this object's own, so they go with it.
		foreach (Material material in GetComponent<Renderer>().sharedMaterials)
			Destroy(material);
	}
	
	[SerializeField]
	protected int[] m_queues = new int[]{3000};
}
