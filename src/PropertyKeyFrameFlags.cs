/*
 * Bit flags for property keyframes: Default 0 sets none, and the other two use bits 1 and 2, so
 * they can be combined.
 */
using System;
using UnityEngine;

[Flags]
public enum PropertyKeyFrameFlags
{
    Default = 0,
    RescanOnStart = 1 << 0,
    ValueStartFromProperty = 1 << 1
}
