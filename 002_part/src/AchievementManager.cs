/*
 * Declares a fixed set of achievement identifiers as a nested enum; the class holds no state or
 * methods.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine;

public class AchievementManager
{
	/// <summary>
	/// Values number from zero in declaration order, so inserting or reordering entries shifts
	/// every later value.
	/// </summary>
	public enum EAchievementNames
	{
		ACH_GraveRobber,
		ACH_Zombicide,
		ACH_TrueSurvivor,
		ACH_Overstocked,
		ACH_ThisCarsLemon,
		ACH_ICantDoIt,
		ACH_IKnowAGuy,
		ACH_ChuckNorris,
		ACH_PimpYourCar,
		ACH_BigBoss,
		ACH_Slueth,
		ACH_MakeTheCall,
		ACH_Medic,
		ACH_SilverBullet,
		ACH_DonBillAndPaul,
		ACH_ZombieChewToy,
		ACH_Fording,
		ACH_FatCat,
		ACH_TheLoner,
		ACH_TakeNoPrisoners,
		ACH_ThereCanBeOnlyOne,
		ACH_TraderJoses,
		ACH_NightLivingDev,
		ACH_Penniless,
		ACH_LifeOtherSide,
		ACH_ScavengerPro,
		ACH_Marathon,
		ACH_DejaVu,
		/// <summary>
		/// Being last, ACH_Max equals 28, the count of entries above it.
		/// </summary>
		ACH_Max
	};
}
