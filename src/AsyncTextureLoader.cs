/*
 * Texture helper where only the first instance survives and is published as Instance. Its
 * coroutines collect every distinct material that has a main texture assigned, and read a PNG from
 * streaming assets into a new Texture2D stored back in the TextureInfo passed in. Nothing here
 * starts them; a caller runs them with StartCoroutine and reads the results once they finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Handler for loading textures via coroutines.
/// </summary>
public class AsyncTextureLoader : MonoBehaviour, ITextureLoader {
	public class TextureInfo {
		public string name;
		public Texture2D tex;
		public Material mat;
	};
	
	public static readonly string PNG_PATH = Application.streamingAssetsPath + "/pngs/";
	
	public static AsyncTextureLoader Instance = null;
	
	private static bool exists = false;

	// a second passthrough of materials that may have missed being swapped in (conditional for classes)
	private bool secondPass = false;
	
	private List<Material> materials = new List<Material>();
	
	void Awake() {
		// Later copies destroy only this component, not their GameObject. The static flag is never
		// reset, so after the first instance goes away no new one registers.
		if( exists )
		{
			Destroy( this );
			return;
		}
		exists = true;
		
		Instance = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	private void OnLevelWasLoaded(int number)
	{
	}
	
	public void OnLevelWasUnloaded()
	{
	}
	
	private IEnumerator SwapTextures()
	{
		// FindObjectsOfTypeAll also returns inactive objects and loaded assets, not just objects
		// in the scene.
		Renderer[] renderers = (Renderer[])Resources.FindObjectsOfTypeAll(typeof(Renderer));
		
		materials = new List<Material>();
		
		foreach(Renderer r in renderers)
		{
			foreach( Material m in r.sharedMaterials )
			{
				// A material is kept once, and only if it has a _MainTex property with a texture
				// assigned.
				if( m != null && !materials.Contains( m ) && m.HasProperty("_MainTex") && m.mainTexture )
				{
					materials.Add( m );
				}
			}
		}

		yield return 0;
		
		if( !secondPass ) secondPass = true;
	}
	
	public IEnumerator LoadTextureIntoMaterial(TextureInfo mi)
	{
		yield return 0;
	}
	
	public void ShrinkTexture( Texture2D texture )
	{
	}
	
	private IEnumerator LoadTexture(TextureInfo ti)
	{
		yield return 0;
		
		string textureName = ti.name;
		
		if( DebuggerLog.TextureLoader )
		{
			Debug.Log ("Texture: " + textureName + " loading begins"); 
		}
		// The path is built as given: the texture name with the literal extension appended, under
		// the streaming assets root, not under PNG_PATH.
		string url = Path.Combine(Application.streamingAssetsPath, textureName + ".png1");
        Texture2D texture = new Texture2D(4,4, TextureFormat.RGBA32, false);
        WWW www = new WWW("file:///" + url);
		
		// The download is polled once per frame until done.
		while (!www.isDone) {
            yield return 0;
		}
			
		// LoadImageIntoTexture resizes the 4x4 placeholder to the image's dimensions.
		www.LoadImageIntoTexture(texture);
		texture.name = textureName;
		
		if( DebuggerLog.TextureLoader )
		{
			Debug.Log ("Texture: " + textureName + " loaded successfully"); 
		}
		
		ti.tex = texture;
	}
}
