/*
 * Serializable save-game bit flags in which each named value from 0x1 to 0x40 has its own bit, so
 * flags combine with OR and Default 0 sets none.
 */
using System;

[Flags][Serializable]
public enum SaveGameFlags
{
	Default = 0x0,
	LanguageForced = 0x1,
	AnyCutsceneWatched = 0x2,
	AnyCutsceneWatchedEver = 0x4,
	AnyAttackUsed = 0x8,
	AnyAttackUsedEver = 0x10,
	NonEnglishSubtitlesVisible = 0x20,
	EnglishSubtitlesVisible = 0x40
}
