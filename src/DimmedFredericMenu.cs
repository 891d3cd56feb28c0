/*
 * Cross-fades the background figure between a dimmed and a normal version, and fades a set of ray
 * renderers along with the normal one. SetDimEnabled picks a target alpha and fade speed and
 * switches the note particles on or off. Update then moves the material alphas toward the target
 * each frame and stops once both alphas have snapped.
 */
using UnityEngine;

public class DimmedFredericMenu : MonoBehaviour
{
	public ParticleSystem notesParticles;
	public Renderer fredericDimmed;
	public Renderer fredericNormal;
	
	public Transform rays;

	private Material dimmedMat;
	private Material normalMat;
	private Material[] rayMats;
	
	private static DimmedFredericMenu instance;
	private float targetAlpha;
	private Menu.DimMode mode = Menu.DimMode.Normal;
	private float speed = 4;
	
	private int colorPropertyID;
	
	
	private bool working;
	
	/// <summary>
	/// Found lazily in the scene on first use. Returns null with a warning if none exists, so
	/// callers must check the result.
	/// </summary>
	public static DimmedFredericMenu Instance
	{
		get
		{
			if (instance == null) 
			{
				instance = FindObjectOfType(typeof(DimmedFredericMenu)) as DimmedFredericMenu;
				if (instance == null)
				{
					if (DebuggerLog.Exception) Debug.LogWarning("DimmedFredericMenu cannot be found");
					return null;
				}
				instance.Initialize();
			}
			return instance;
		}
	}
	
	public void Initialize()
	{
	}
	
	void Awake()
	{
		working = true;
		// Reading renderer.material gives each renderer its own material instance, so the alpha
		// changes do not touch the shared material assets.
		dimmedMat = fredericDimmed.material;
		normalMat = fredericNormal.material;
		
		Renderer[] rends = rays.GetComponentsInChildren<Renderer>();
		System.Collections.Generic.List<Material> rayMatsList = new System.Collections.Generic.List<Material>();
		foreach (Renderer rend in rends)
		{
			rayMatsList.Add(rend.material);
		}
		rayMats = rayMatsList.ToArray();
		
		colorPropertyID = Shader.PropertyToID("_Color");
	}
	
	public void SetDimEnabled(Menu.DimMode dimMode)
	{
		if (DebuggerLog.Menu) Debug.Log("SetDimEnabled " + dimMode);
		
		// DontChange leaves the current fade and particle state untouched.
		if (dimMode == Menu.DimMode.DontChange) return;
		
		working = true;
		mode = dimMode;
		
		switch (mode)
		{
		case Menu.DimMode.Dimmed:
			notesParticles.enableEmission = false;
			speed = 4;
			targetAlpha = 1;
		break;
		case Menu.DimMode.Normal:
				notesParticles.enableEmission = true;
			speed = 4;
			targetAlpha = 0;
		break;
		case Menu.DimMode.NotVisible:
				notesParticles.enableEmission = false;
			// Fades out at twice the normal speed.
			speed = 8;
			targetAlpha = 0;
			break;
		}
	}
	
	void Update()
	{		
		if (!working) return;
		
		Color dimmedColor = dimmedMat.GetColor(colorPropertyID);
		// Moves a fraction deltaTime × speed of the remaining distance each frame. In Dimmed mode,
		// starting from 0 with speed 4 and a 0.02 s frame, the alpha becomes 0.08.
		float dimmedAlpha = Mathf.Lerp(dimmedColor.a, targetAlpha, Time.deltaTime * speed);
		// The normal figure usually mirrors the dimmed one. In the example above it aims for 0.92.
		// In NotVisible both aim for the same value, so both fade to zero together.
		float normalAlpha = mode == Menu.DimMode.NotVisible ? dimmedAlpha : 1 - dimmedAlpha;
		
		// Snaps to the target once within 0.01, because lerping alone would never reach it
		// exactly.
		bool dimmedDone = Mathf.Abs(dimmedAlpha - targetAlpha) < 0.01f;
		if (dimmedDone)
		{
			dimmedAlpha = targetAlpha;
		}
		
		dimmedColor.a = dimmedAlpha;
		dimmedMat.SetColor(colorPropertyID, dimmedColor);
		
		Color normalColor = normalMat.GetColor(colorPropertyID);
		float normalVisibility = Mathf.Lerp(normalColor.a, normalAlpha, Time.deltaTime * speed);
		
		bool normalDone = Mathf.Abs(normalVisibility - targetAlpha) < 0.01f;
		if (normalDone)
		{
			normalVisibility = targetAlpha;
		}
		
		normalColor.a = normalVisibility;
		normalMat.SetColor(colorPropertyID, normalColor);
		
		for (int i = 0; i < rayMats.Length; i++)
		{
			normalColor = rayMats[i].GetColor(colorPropertyID);
			// The rays copy the normal figure's alpha and keep their own RGB.
			normalColor.a = normalVisibility;
			rayMats[i].SetColor(colorPropertyID, normalColor);
		}
		
		if (dimmedDone && normalDone)
		{
			working = false;
		}
	}
}
