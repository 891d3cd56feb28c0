/*
 * Four difficulty levels, Easy through Chopin, with values 0 to 3.
 */
using UnityEngine;

public enum Difficulty {
	Easy,
	Normal,
	Hard,
	Chopin
}
