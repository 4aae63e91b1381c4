/*
 * Packs the textures of the models that a retopology bake maps from the screen into one atlas
 * (m_Atlas, at most the given size a side), moves each model's UVs into the place its texture took
 * in the atlas and gives the models the material with the atlas as its texture, so that they can
 * be combined into one mesh (CCombineChildren) and saved with one texture.
 */
using UnityEngine;

public class CCombineTextures
{
	public Texture2D m_Atlas;

	public void init(CViewportMappingModels[] _models, int _atlasSize, Material _material)
	{
		Texture2D[] textures = new Texture2D[_models.Length];
		for (int i = 0; i < _models.Length; i++)
		{
			textures[i] = (Texture2D)_models[i].texture;
		}
		m_Atlas = new Texture2D(_atlasSize, _atlasSize);
		Rect[] rects = m_Atlas.PackTextures(textures, 0, _atlasSize);
		_material.mainTexture = m_Atlas;

		for (int i = 0; i < _models.Length; i++)
		{
			Rect r = rects[i];
			foreach (MeshFilter filter in _models[i].model.GetComponentsInChildren<MeshFilter>())
			{
				Vector2[] uv = filter.mesh.uv;
				for (int j = 0; j < uv.Length; j++)
				{
					uv[j] = new Vector2(r.x + uv[j].x * r.width, r.y + uv[j].y * r.height);
				}
				filter.mesh.uv = uv;
				if (filter.renderer != null)
				{
					filter.renderer.sharedMaterial = _material;
				}
			}
		}
	}
}
