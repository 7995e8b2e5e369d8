/*
 * Gathers the constants, meshes, materials, textures, sprites and prefabs containers behind one
 * component reference.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.resources
{
	public class ResourcesContainer : MonoBehaviour
	{
		public ConstantsContainer Constants;
		public MeshesContainer Meshes;
		public MaterialsContainer Materials;
		public TexturesContainer Textures;
		public SpritesContainer Sprites;
		public PrefabsContainer Prefabs;
	}
}
