/*
 * Holds one difficulty's outcome, a finished flag, a score and a star count, stored in the stream
 * as bool, int, int in that fixed order.
 */
using System;

public class LevelResults
{
    // Flags
    public bool finished;
    public int score;

    public int starsCount;

    public LevelResults()
    {
        finished = false;
        score = 0;
        starsCount = 0;
    }

    public LevelResults(bool finished, int score, int starCount)
    {
        this.finished = finished;
        this.score = score;
        starsCount = starCount;
    }

    /// <summary>
    /// The stream carries no field tags, so this order must match Write exactly.
    /// </summary>
    public LevelResults(GameBinaryReader reader)
    {
        finished = reader.ReadBoolean();
        score = reader.ReadInt32();
        starsCount = reader.ReadInt32();
    }

    public virtual void Write(GameBinaryWriter writer)
    {
        writer.Write(finished);
        writer.Write(score);
        writer.Write(starsCount);
    }
}
