/*
 * Holds inspector-assigned references to a star's mesh renderers, flare and glow particle systems,
 * prominence and light.
 */
using UnityEngine;

public class StarComponentContainer : MonoBehaviour {

	public MeshRenderer MeshRenderer;
	public ParticleSystem LargeSolarFlares;
	public ParticleSystem SmallSolarFlares1;
	public ParticleSystem SmallSolarFlares2;
	public ParticleSystem GlowEffect;
	public MeshRenderer BilboardMeshRenderer;
	public SgtProminence Prominence;
	public Light Light;

}
