// The scoring rules of ScoreEmitter: zone values, the multiplier and notes that score over time.
using Enums;
using UnityEngine;
using Xunit;

public class ScoreRulesTests
{
	[Fact]
	public void ZonesScoreTimesAMultiplierThatGrowsWithCatches()
	{
		var score = new ScoreEmitter();
		var note = new NormalNote();
		// A zone's value reaches Score only when RemoveSingleScore is called for the note; the
		// first Excellent counts once.
		score.ReleaseSingleScore(note, Vector3.zero, ScoreZone.Excellent);
		score.RemoveSingleScore(note);
		Assert.Equal(score.excellentValue, score.Score);

		// Together with the Excellent this makes catchesPerMultiplier catches; e.g. with 10, nine
		// Goods follow, and the tenth-plus-one catch scores 2 × goodValue.
		for (int i = 1; i < score.catchesPerMultiplier; i++)
		{
			score.ReleaseSingleScore(note, Vector3.zero, ScoreZone.Good);
			score.RemoveSingleScore(note);
		}
		int before = score.Score;
		score.ReleaseSingleScore(note, Vector3.zero, ScoreZone.Good);
		score.RemoveSingleScore(note);
		Assert.Equal(2 * score.goodValue, score.Score - before);

		// ResetMultiplier drops the factor back to 1, so one Good adds goodValue alone.
		score.ResetMultiplier();
		before = score.Score;
		score.ReleaseSingleScore(note, Vector3.zero, ScoreZone.Good);
		score.RemoveSingleScore(note);
		Assert.Equal(score.goodValue, score.Score - before);
	}

	[Fact]
	public void HeldAndTappedNotesAddToTheirScoreUntilRemoved()
	{
		var score = new ScoreEmitter();
		var note = new LongNote();
		score.ReleaseSingleScore(note, Vector3.zero, ScoreZone.Perfect);
		// Increases build up on the note's own score; Score stays 0 until the note is removed.
		score.GetNoteSingleScore(note).IncreaseScore(score.oneTenthSecondValue);
		score.GetNoteSingleScore(note).IncreaseScore(score.onTapValue);
		Assert.Equal(0, score.Score);
		score.RemoveSingleScore(note);
		Assert.Equal(score.perfectValue + score.oneTenthSecondValue + score.onTapValue, score.Score);

		// After removal, a further increase and a second RemoveSingleScore leave Score unchanged.
		score.GetNoteSingleScore(note).IncreaseScore(50);
		score.RemoveSingleScore(note);
		Assert.Equal(score.perfectValue + score.oneTenthSecondValue + score.onTapValue, score.Score);
	}
}
