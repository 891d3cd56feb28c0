/*
 * Platform flags in which PC, Mac and Linux each include the Standalone bit 1, and each Steam
 * variant adds bit 512 to them, e.g. SteamPC 515 = 512 | 3.
 */
using System;

[Flags]
public enum GamePlatform
{
	Standalone = 1,
	PC = 3,
	Mac = 5,
	Linux = 9,
	Android = 16,
	IOS = 32,
	Blackberry = 64,
	WP8 = 128,
	Windows8 = 256,
	Steam = 512,
	SteamPC = 515,
	SteamMac = 517,
	SteamLinux = 521
}
