/*
 * Achievement identifiers, where Last follows the eighteen others and so has the value 18, plus
 * two animation callback delegates that take an int id, one of them with an extra parameter.
 */
using UnityEngine;

public enum AchievementID
{
	austria,
	anglia,
	grecja,
	argentyna,
	usa,
	szwecja,
	mongolia,
	rosja,
	gdynia,
	final,
	minormaster,
	master,
	majormaster,
	chopin,
	cantwatch,
	nopower,
	wat,
	impossibru,
	Last,
};

public delegate void AnimateEventHandler(int id);
public delegate void AnimateInvokeHandler(int id, object param);
