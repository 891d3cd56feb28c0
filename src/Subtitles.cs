/*
 * Loads SRT-style subtitles from a localized text asset and shows them on one shared text object
 * as a playback time advances. Awake hooks the movie UI buttons and the background tap and applies
 * the saved subtitle setting. Initialize replaces texts with a newly created localized subtitle
 * object, LoadSubtitle parses the file into the subtitles array, and UpdateSubtitle is then called
 * with the current time. The skip button calls the cutscene controller; the subtitle toggle saves
 * its state in ProgressManager and hides or shows the text renderers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;


public class Subtitles : MonoBehaviour
{
	// The list of loaded subs
	public Subtitle[] 	subtitles;
	
	// The UI elements
	public SpriteText[] texts;
	
	public Camera 			cam;
	
	public BaseMovieUI[] 	movieUIs;
	
	public BroadcastCollider touchBkg;
	
	// Currently active UI
	int currentUI;
	
	CutsceneController cutsceneCtrl;	
	// Current offset in the subs array
	int currentPosition;
	// List of currently displayed subtitles
	List<Subtitle> visibleSubtitles = new List<Subtitle>();
	
	public void Awake()
	{
		// Get the game controller
		cutsceneCtrl = FindObjectOfType(typeof(CutsceneController)) as CutsceneController;
		
		// Disable all UI elems
		foreach(SpriteText t in texts)
		{
			t.gameObject.SetActive(false);
		}
		foreach(BaseMovieUI ui in movieUIs)
		{
			ui.gameObject.SetActive(false);
		}
		
		// Only the first two movie UIs are hooked, so movieUIs needs at least two entries.
		movieUIs[0].UIButtonClick += Subtitles_UIButtonClick;
		movieUIs[1].UIButtonClick += Subtitles_UIButtonClick;
		
		touchBkg.Input += new BroadcastCollider.InputEventHandler(touchBkg_Input);
		
		// Applies the saved preference at start and updates the check state on movieUIs[0].
		SetSubtitlesVisible(ProgressManager.Instance.SubtitlesVisible);
		Localization.Instance.ChangeLanguage(ProgressManager.Instance.LanguageID);
	}
	
	public void Initialize()
	{
		GameObject subtitle = Instantiate(Localization.current.LoadLocalizedResource<GameObject>("Prefabs/Subtitles/subtitle")) as GameObject;
		subtitle.transform.parent = this.transform;
		subtitle.transform.localPosition = new Vector3(0, -4.5f, 3);
		StartCoroutine(OverrideSubtitleScale(subtitle));
		// From here on, only this one text object is used for display.
		texts = new SpriteText[] {subtitle.GetComponent<SpriteText>()};
		texts[0].gameObject.SetActive(false);
	}
	
	IEnumerator OverrideSubtitleScale(GameObject subPrefab)
	{
		AspectAlign aa = subPrefab.GetComponent<AspectAlign>();
		aa.maxScale = Vector3.one;
		// Sets maxScale to one on the new object's AspectAlign, then destroys that component.
		Destroy(aa);
		yield return 0;
		// One frame later, the object is shrunk to 85% of its current scale; for example, 1.2
		// becomes 1.02.
		Vector3 scale = subPrefab.transform.localScale * .85f;
		subPrefab.transform.localScale = scale;
	}
	
	void touchBkg_Input (InputPhase inputPhase, BroadcastCollider broadcastCollider)
	{
		if (inputPhase == InputPhase.InputEnded)
		{ 
			// The movie UI toggles when a touch is released, not when it is pressed. currentUI is
			// not assigned in this class, so it stays 0.
			movieUIs[currentUI].Toggle();
		}
	}

	void Subtitles_UIButtonClick (int id)
	{
		switch(id)
		{
		case BaseMovieUI.BUTTON_SKIP :
			cutsceneCtrl.Skip();
			break;
		case BaseMovieUI.BUTTON_SUBTITLES :
			ToggleVisible();
			break;
		} 
	}
	
	public bool LoadSubtitle(string subtitleFileName)
	{
		bool bRet = false;
		if(String.IsNullOrEmpty(subtitleFileName))
		{
			// The empty-name warning is logged only when cutscene debugging is on; a missing file
			// always warns.
			if(DebuggerLog.Cutscene)
			{
				Debug.LogWarning("Subtitle file name is empty",this);
			}
			return bRet;
		}
		
		// Read in the entire file
		TextAsset t = Localization.current.GetLocalizedSubtitle(subtitleFileName);
		if(t == null)
		{
			Debug.LogWarning(String.Format("Subtitle file not found: {0}",subtitleFileName),this);
			return bRet;
		}
		// The asset's bytes are read through a reader that the using block disposes after parsing.
		using(StreamReader re = new StreamReader(new MemoryStream(t.bytes)))
		{
			bRet = ParseStream(re);
		}
		return bRet;
	}
	
	bool ParseStream(StreamReader reader)
	{
		string line = null;
		int lineNo = 0;
		
		int idx = 0;
		List<Subtitle> tempSubs = new List<Subtitle>();
		Subtitle tempSub = null;
		
		while((line = reader.ReadLine()) != null)
		{
			lineNo++;
			if(string.IsNullOrEmpty(line))
			{
				//Shouldn't really happen..
				continue;
			}
			
			// Any non-empty line that parses as an integer starts an entry; other lines between
			// entries are skipped.
			if(int.TryParse(line,out idx))
			{
				// New subtitle entry?
				if(ParseOneSub(reader,idx,out tempSub,ref lineNo))
				{
					tempSubs.Add(tempSub);
				}
			}
		}
		
		// Copy all parsed subs to an array for better performance
		subtitles = tempSubs.ToArray();
		
		// The array is replaced even when nothing parsed, and an empty result returns false.
		return subtitles.Length > 0;	
	}
	
	bool ParseOneSub(StreamReader reader, int index, out Subtitle sub, ref int lineNo)
	{
		sub = new Subtitle(index);		
		string line = reader.ReadLine();
		lineNo++;
		if(line == null)
		{
			Debug.LogWarning(string.Format("Empty subtitle in line {0}",lineNo));
			return false;
		}
		
		// A bad time line only warns. The entry is kept, with whichever time parsed and 0 for the
		// rest.
		if(!ParseSubtitleTime(line,out sub.startTime,out sub.endTime))
		{
			Debug.LogWarning(string.Format("Error parsing time in line {0}, {1}",lineNo,line));
		}
		
		StringBuilder stb = new StringBuilder();
		// Read in a double-newline delinieated entry
		while((line = reader.ReadLine()) != null && !string.IsNullOrEmpty(line))
		{
			lineNo++;
			// Text lines up to the next blank line or the end of the file are joined with '\n'.
			if(stb.Length > 0)
			{
				stb.Append('\n');
			}
			stb.Append(line);
		}
		
		// An entry with a time line but no text is dropped.
		if(stb.Length == 0)
		{
			Debug.LogWarning(string.Format("Empty subtitle in line {0}",lineNo));
			return false;
		}
		
		sub.lines = stb.ToString();
		return true;
	}	
	
	bool ParseSubtitleTimeChunk(string chunk, out float time)
	{
		time = 0;
		float sign = 1.0f;
		// A leading minus negates the whole time.
		if(chunk.StartsWith("-"))
		{
			sign = -1.0f;
			chunk = chunk.Remove(0,1);
		}
		
		string[] vars = chunk.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		if(vars == null || vars.Length != 3)
		{
			return false;
		}
		int hour = 0;
		int min = 0;
		int sec = 0;
		float msec = 0;
		if(!int.TryParse(vars[0],out hour) || !int.TryParse(vars[1], out min))
		{
			return false;
		}
		
		string[] vars2 = vars[2].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		if(vars2 == null || vars2.Length < 1)
		{
			return false;
		}
		
		if(!int.TryParse(vars2[0],out sec))
		{
			return false;
		}
		if(vars2.Length > 1)
		{
			// The digits after the comma are read as a decimal fraction using the invariant
			// culture. So ',5' and ',500' both give 0.5 and ',050' gives 0.05, whatever the device
			// locale.
			if(!float.TryParse("0."+vars2[1],
							   System.Globalization.NumberStyles.Any,
							   System.Globalization.CultureInfo.InvariantCulture.NumberFormat,
							   out msec))
			{
				return false;
			}
		}
		
		// Example: '01:02:03,250' gives 3600 + 120 + 3 + 0.25 = 3723.25 seconds.
		time = sign * (hour * 3600 + min * 60 + sec + msec);
		
		return true;
	}
	
	bool ParseSubtitleTime(string line, out float start, out float end)
	{
		start = 0;
		end = 0;
		// Example: '00:00:01,000 --> 00:00:03,500' splits into two chunks, giving start 1 and end
		// 3.5; a line that does not split into exactly two parts fails.
		string[] vars = line.Split(new string[] {"-->"}, StringSplitOptions.RemoveEmptyEntries);
		if(vars == null || vars.Length != 2)
		{
			return false;
		}
		
		if(!ParseSubtitleTimeChunk(vars[0].Trim(), out start) ||
		   !ParseSubtitleTimeChunk(vars[1].Trim(), out end))
		{
			return false;
		}
		
		return true;
	}
	
	bool ParseTime(string line, out int timeStart, out int timeStride)
	{
		timeStart = -1;
		timeStride = -1;
		// Expects the form 'name=a,b'; for example, 'time=10,5' gives timeStart 10 and timeStride
		// 5. The -1 defaults remain only when splitting fails.
		string[] vars = line.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		if(vars == null || vars.Length != 2)
		{
			return false;
		}
		vars = vars[1].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		if(vars == null || vars.Length != 2)
		{
			return false;
		}
		 
		if(!int.TryParse(vars[0],out timeStart) || !int.TryParse(vars[1], out timeStride))
		{
			Debug.LogWarning("Error parsing 'time' command");
			return false;
		}
		return true;
	}
	
	public void UpdateSubtitle(float time)
	{
		// Update current subtitle
		// Clear all finished ones first
		for (int n=0; n<visibleSubtitles.Count; n++)
		{
			if(time > visibleSubtitles[n].endTime)
			{
				HideSubtitle(n);
				visibleSubtitles.RemoveAt(n);
				// Steps back after RemoveAt so the entry that moved into slot n is checked too.
				n--;
			}
		}
		// See if there are new ones to show
		while(currentPosition < subtitles.Length && time > subtitles[currentPosition].startTime)
		{
			// currentPosition only moves forward, so entries must be sorted by start time. Several
			// entries that are due can be shown in one call, and the last one's text stays on
			// screen.
			ShowSubtitle(currentPosition);
			currentPosition++;
		}
	}
	
	void ShowSubtitle(int currentPosition)
	{
		// Display the next sentence
		texts[0].Text = subtitles[currentPosition].lines;
		texts[0].gameObject.SetActive(true);
		visibleSubtitles.Add(subtitles[currentPosition]);
	}
	
	void HideSubtitle(int index)
	{
		// The index is ignored; the one shared text object is hidden.
		texts[0].gameObject.SetActive(false);
	}
	
	public void SetVisible(bool subtitlesVisible)
	{
		foreach(SpriteText t in texts)
		{
			// Only renderers change, so whether a subtitle is currently shown (its GameObject
			// active) is kept separate from the user's visibility choice.
			t.renderer.enabled = subtitlesVisible;
		}
	}
	
	public void ToggleVisible()
	{
		SetSubtitlesVisible(!ProgressManager.Instance.SubtitlesVisible);
	}
	
	public void SetSubtitlesVisible(bool state)
	{
		ProgressManager.Instance.SubtitlesVisible = state;
		SetVisible(state);
		movieUIs[0].SetCheck(state);
	}
}
