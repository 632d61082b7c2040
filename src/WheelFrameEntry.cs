/*
 * Gives the frame mesh the shader named by effect data and binds the same fore-light and
 * light-base textures used by WheelForeLightEntry.
 */
using UnityEngine;

public class WheelFrameEntry:AppView
{
	MeshRenderer mr;

	void Awake()
	{
		mr = GetComponent<MeshRenderer>();
	}

	public void InitData(int id)
	{
		// mr is assigned in Awake, so this call needs Awake to have run first.
		Shader shader = Shader.Find(DataMgr.GetEffect().shaderName.forgeWheelLight);
		mr.material.shader = shader;
		Texture eglowbase = WheelMgr.LoadAsset<Texture2D>("lightbase", typeof(Texture2D));
		Texture wheelforelight = WheelMgr.LoadAsset<Texture2D>("WheelForeLight", typeof(Texture2D));
		mr.material.SetTexture("_wheelforelight", wheelforelight);
        mr.material.SetTexture("_lightbase", eglowbase);
	}
}
