/*
 * Groups analytics event keys as a single enum nested in an otherwise empty class; the class has
 * no state or logic, so callers use ANA.PPref directly and never need an instance.
 */
using UnityEngine;




public class ANA // ANALITICS //
{
        public ANA ()
        {
        }


	/// <summary>
	/// Values count up from 0 in declaration order, and the trailing numbers mark every few
	/// positions (StoreAccess is 7, ShareVideo is 30). Inserting or reordering a member shifts
	/// every later value.
	/// </summary>
	public enum PPref // PlayerPrefs Ref
	{
		DeadZombiesPerExplosion, // 0
		DeadZombiesPerGame,
		DeadTimeTargetZombies, // 2
		TargetZombiesInRound,
		ExplosionPerGame,
		LevelFrequency,
		RoundsCount,
		StoreAccess, // 7
		StoreBombPowerUp,
		StoreTimePowerUp,
		StorePlayerSkin,
		StoreLevelSkin, // 11
		StoreContinue,
		Plays,
		RemainingTimeAtExplosion, // 14
		EarnedCoinsPerGame,
		InAppAccess,
		InAppVisualized,
		InAppCompleted, // 18
		VideoRewardRequest,
		VideoRewardReceived,
		VideoRewardPrompt,
		VideoRewardDone, // 22
		VideoRewardAbort,
		BannerRequest,
		BannerReceived,
		RateUsReward, // 26
		RateUsOptions,
		SharePhotoClick,
		SharePhotoOptions,
		ShareVideo, // 30
		GameNotFinished,
		SoundOn,
		SoundOff,
		AchievementsAccess, // 34
		LeaderboardAccess,
		FacebookLogin,
		AbandonedGame,
	}
}
