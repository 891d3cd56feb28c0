/*
 * Holds one subtitle cue: its index, its text, and its start and end times; the second constructor
 * sets only the index.
 */
using System;

[Serializable]
public class Subtitle
{
    public int index;
    public float startTime;
    public float endTime;
    public String lines;

    public Subtitle(int index, string lines, float start, float end)
    {
        this.index = index;
        this.lines = lines;
        this.startTime = start;
        this.endTime = end;
    }

    public Subtitle(int index)
    {
        this.index = index;
    }
}
