/*
 * Synchronous counterpart of AsyncTextureLoader with the same single-instance rule: the first
 * instance becomes Instance and later copies destroy their own component. SwapTextures returns
 * early in the scene named SceneLoader.
 */
using UnityEngine;

/// <summary>
/// Handler for loading textures.
/// </summary>
public class TextureLoader : MonoBehaviour, ITextureLoader {
	public static readonly string PNG_PATH = Application.streamingAssetsPath + "/pngs/";
	
	public static TextureLoader Instance = null;
	
	private static bool exists = false;
	
	void Awake() {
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
	
	private void SwapTextures()
	{
		if( Application.loadedLevelName == "SceneLoader" )
			return;
		
	}
	
	public void EndTextureLoading()
	{
	}
	
	public void LoadTextureIntoMaterial(Material material)
	{
	}
	
	public void ShrinkTexture( Texture2D texture )
	{
	}
	
	private bool LoadTexture( string textureName, Texture2D texture )
	{
		return false;
	}
}
