using UnityEngine;

public class  UltraRedRayCamera : MonoBehaviour {
	public Material mat;
	
	// Use this for initialization
	void  Start () {
	}
	
	// Update is called once per frame
	void  Update () {
	
	}
	
	/// <summary>
	/// Runs after this camera renders, so every frame passes through mat's shader.
	/// </summary>
	void OnRenderImage ( RenderTexture source ,   RenderTexture destination  ){
		Graphics.Blit (source, destination,mat);
	}
}
