/*
 * Shows a scrollable grid with one column per Level value and one button per LevelStage value. A
 * press records the chosen pair in OnGUI, and Update then passes it to ProgressManager to load in
 * Movie mode.
 */
using UnityEngine;

public class MovieTester : MonoBehaviour
{
	/// <summary>
	/// Names come from casting 0..9 and 0..5 to the enums, and any count above the defined values
	/// yields plain numbers from ToString.
	/// </summary>
	protected const int LevelCount = 10;
	protected const int StageCount = 6;
	protected string[] levelNames;
	protected string[] levelStages;
	protected bool loadLevelSignal = false;
	protected Level level;
	protected LevelStage stage;
	
	private Vector3 vecStartView = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		levelNames = new string[LevelCount];
		for (int i = 0; i < LevelCount; ++i) {
			levelNames[i] = ((Level)i).ToString();
		}		
		
		levelStages = new string[StageCount];
		for (int i = 0; i < StageCount; ++i) {
			levelStages[i] = ((LevelStage)i).ToString();
		}	
		
	}
	
	void OnGUI()
	{
		
		vecStartView = GUILayout.BeginScrollView(vecStartView);
		GUILayout.BeginHorizontal();
		for (int i = 0; i < levelNames.Length; i++) 
		{
		
			GUILayout.BeginVertical();
			GUILayout.Label(levelNames[i]);
			 
			for (int j = 0; j < levelStages.Length; j++)
			{
				if (GUILayout.Button(levelStages[j], GUILayout.Width(120), GUILayout.Height(50)))
				{
					// The load waits for Update through this flag instead of running inside OnGUI,
					// which Unity can call several times per frame.
					loadLevelSignal = true;
					level = (Level)i;
					stage = (LevelStage)j;
				}
			}
			
			GUILayout.EndVertical();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
	}
	
	// Update is called once per frame
	void Update () {
		if (loadLevelSignal)
		{
			loadLevelSignal = false;
			ProgressManager.Instance.LoadNextStageParams(level, stage, GameMode.Movie);
		}
	}
}
