/*
 * Scores the level. A caught note opens its own score (its zone's value times the multiplier),
 * which may grow while the note is held or tapped, and RemoveSingleScore adds it to the total.
 * Consecutive catches raise the multiplier up to maxMultiplier; a missed or wrong press resets it.
 * A Perfect catch at full multiplier releases a bonus note, at most bonusNoteAmount a level.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreEmitter : MonoBehaviour
{
	public class SingleScore
	{
		private int score;

		public SingleScore(int score)
		{
			this.score = score;
		}

		public int Score
		{
			get
			{
				return score;
			}
		}

		public void IncreaseScore(int value)
		{
			score += value;
		}
	}

	public delegate void ReleaseBonusNoteEventHandler(Note note, int score);

	public static event ReleaseBonusNoteEventHandler ReleaseBonusNote;

	public int goodValue = 40;
	public int excellentValue = 70;
	public int perfectValue = 100;
	public int oneTenthSecondValue = 10;
	public int onTapValue = 20;
	public int bonusNoteValue = 500;

	public int maxMultiplier = 4;
	public int catchesPerMultiplier = 8;

	private int score;
	private int multiplier = 1;
	private int consecutiveCatches;
	private int releasedBonusNotes;
	private Dictionary<Note, SingleScore> singleScores = new Dictionary<Note, SingleScore>();

	public int Score
	{
		get
		{
			return score;
		}
	}

	void Awake()
	{
		// The event is static and outlives a level, so handlers of destroyed notes are cleared here.
		ReleaseBonusNote = null;
		Note.scoreEmitterInstance = this;
		Piano.scoreEmitterInstance = this;
	}

	public void ReleaseSingleScore(Note note, Vector3 position, Enums.ScoreZone zone)
	{
		bool fullMultiplier = multiplier == maxMultiplier;
		singleScores[note] = new SingleScore(GetZoneValue(zone) * multiplier);

		consecutiveCatches++;
		if (consecutiveCatches % catchesPerMultiplier == 0 && multiplier < maxMultiplier)
			multiplier++;

		if (zone == Enums.ScoreZone.Perfect && fullMultiplier
			&& releasedBonusNotes < NoteEmitter.Instance.bonusNoteAmount[(int)ProgressManager.Instance.Difficulty])
		{
			releasedBonusNotes++;
			if (ReleaseBonusNote != null)
				ReleaseBonusNote(note, bonusNoteValue);
		}
	}

	public void ReleaseBonusSingleScore(Note note, Vector3 position, int score)
	{
		singleScores[note] = new SingleScore(score);
	}

	/// <summary>
	/// A note with no open score gets a detached one, so late increases count for nothing.
	/// </summary>
	public SingleScore GetNoteSingleScore(Note note)
	{
		SingleScore singleScore;
		if (!singleScores.TryGetValue(note, out singleScore))
			singleScore = new SingleScore(0);
		return singleScore;
	}

	public void RemoveSingleScore(Note note)
	{
		SingleScore singleScore;
		if (singleScores.TryGetValue(note, out singleScore))
		{
			score += singleScore.Score;
			singleScores.Remove(note);
		}
	}

	public void ResetMultiplier()
	{
		multiplier = 1;
		consecutiveCatches = 0;
	}

	private int GetZoneValue(Enums.ScoreZone zone)
	{
		switch (zone)
		{
			case Enums.ScoreZone.Perfect:
				return perfectValue;
			case Enums.ScoreZone.Excellent:
				return excellentValue;
			default:
				return goodValue;
		}
	}
}
