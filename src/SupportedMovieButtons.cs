/*
 * Movie button sets: None is -1, so the zero default is Full, and Lite is 1.
 */
using UnityEngine;

public enum SupportedMovieButtons
{
	None = -1,
	Full = 0,
	Lite = 1
}
