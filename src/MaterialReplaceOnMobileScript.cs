/*
 * Replaces chosen slots of the renderer's materials with the configured ones, then removes itself.
 */
using UnityEngine;

public class MaterialReplaceOnMobileScript : MonoBehaviour
{
	int iterationCount = 0;
	public MaterialReplace[] replaces;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		// The swap waits until the third Update. The materials array is edited as a copy and
		// reassigned, and each index must fall inside it.
		iterationCount++;
		if (iterationCount > 2)
		{
			Material[] materials = renderer.materials;
			foreach(MaterialReplace materialReplace in replaces)
			{
				materials[materialReplace.index] = materialReplace.material;
			}
			renderer.materials = materials;
			Destroy(this);
		}
	}
}

/// <summary>
/// One slot index and its replacement material, editable in the inspector.
/// </summary>
[System.Serializable]
public class MaterialReplace
{
	public int index = 0;
	public Material material;
}
