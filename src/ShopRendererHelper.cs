/*
 * Swaps the material in slot materialIndex of this object's renderer. sharedMaterials returns an
 * array, so the edited array is assigned back to take effect, and the renderer cached in Awake
 * must exist first.
 */
using UnityEngine;

public class ShopRendererHelper : MonoBehaviour
{
	public ShopType shopType;

	[HideInInspector]
	public Renderer renderer;

	public int materialIndex;

	public Material[] availableMaterials;

	private void Awake()
	{
		this.renderer = base.GetComponent<Renderer>();
	}

	public void SetMaterial(Material material)
	{
		Material[] sharedMaterials = this.renderer.sharedMaterials;
		sharedMaterials[this.materialIndex] = material;
		this.renderer.sharedMaterials = sharedMaterials;
	}
}
