/*
 * Keeps one LevelResults slot per difficulty for a level, saved as a count followed by each slot,
 * and answers completion and best-score queries by using the Difficulty value directly as the slot
 * index.
 */
using UnityEngine;

public class LevelData
{
	// Completed flags
	public LevelResults[] results;
	
	public LevelData()
	{
		// A new level gets four empty slots, while a loaded one takes whatever count was saved, so
		// any Difficulty used below must be less than results.Length.
		results = new LevelResults[4];
		for (int i = 0; i < results.Length; ++i)
		{
			results[i] = new LevelResults();
		}
	}

	public LevelData(GameBinaryReader reader)
	{
		// Write puts the count first, so this read order must stay in step with it.
		int count = reader.ReadInt32();
		results = new LevelResults[count];
		for (int i = 0; i < results.Length; ++i)
		{
			results[i] = new LevelResults(reader);
		}
	}

	public virtual void Write(GameBinaryWriter writer)
	{
		writer.Write(results.Length);
		for (int i = 0; i < results.Length; ++i)
		{
			results[i].Write(writer);
		}
	}

	public bool IsCompleted(Difficulty difficulty)
	{
		return results[(int)difficulty].finished;
	}
	
	public bool IsAnyCompleted()
	{
		for (int i = 0; i < results.Length; ++i)
		{
			if (results[i].finished)
			{
				return true;
			}
		}
		return false;
	}

	public LevelResults GetBestResult()
	{		
		int bestIndex = 0;
		// The >= gives ties to the later slot, so with all scores at 0 the last slot is returned.
		for (int i = 1; i < results.Length; ++i)
		{
			if (results[i].score >= results[bestIndex].score)
			{
				bestIndex = i;
			}
		}
		
		return results[bestIndex];
	}
	
	public bool SetScore(Difficulty difficulty, bool finished, int score, int starsCount)
	{
		// A higher score or a first finish counts as best, and finished is only ever set, never
		// cleared. Example: stored 100 and unfinished, called finished with 80: returns true and
		// marks finished, but score stays 100 and stars stay unchanged.
		bool isBest = results[(int)difficulty].score < score || (finished && !results[(int)difficulty].finished);
		results[(int)difficulty].finished |= finished;
		// Save results for user accomplishments
		
		if (results[(int)difficulty].score >= score)
		{
			return isBest;	
		}
		
		results[(int)difficulty].score = score;
		results[(int)difficulty].starsCount = starsCount;
		
		return true;
	}
	
	public bool IsCompletedThisOrBetter(Difficulty difficulty)
	{
		// Scanning upward from the given index means a finish in any higher-numbered slot also
		// counts.
		for (int i = (int)difficulty; i < results.Length; ++i)
		{
			if (results[i].finished)
			{					
				return true;
			}
		}
		
		return false;
	}
}
