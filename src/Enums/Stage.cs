/*
 * Stages are numbered from 2 in pairs, so each location's Versus value is even and its plain stage
 * is that value plus one, e.g. FranceVersus 2 and France 3. No member has the value 0, so an unset
 * Stage matches no name.
 */
namespace Enums
{
public enum Stage
{
	FranceVersus = 2,
	France = 3,
	JamaicaVersus = 4,
	Jamaica = 5,
	WildWestVersus = 6,
	WildWest = 7,
	NewYorkVersus = 8,
	NewYork = 9,
	JapanVersus = 10,
	Japan = 11,
	MoscowVersus = 12,
	Moscow = 13,
	IrelandVersus = 14,
	Ireland = 15,
	WarsawVersus = 16,
	Warsaw = 17,
	Warsaw2Versus = 18,
	Warsaw2 = 19,
	JapanBonusVersus = 20,
	JapanBonus = 21,
	JapanBonusMariacziVersus = 22,
	JapanBonusMariaczi = 23,
	JapanBonusWitchDoctorVersus = 24,
	JapanBonusWitchDoctor = 25
}
}
