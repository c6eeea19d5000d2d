/*
 * Enumerations shared by the game code. WindowState selects what the leaderboard window draws.
 * TBPlatform holds the detected platform, and its integer value is sent as platformID.
 */
using UnityEngine;

	public enum WindowState
	{
		Default,
		TalkingToServer,
		None,
		Scores
	}

	public enum TBPlatform
	{
		/// <summary>
		/// The negative value is the marker that TBUtilities.Platform checks with a less-than-zero
		/// test before it runs detection. Unknown follows at 0, so Editor is 1, Mac is 2, Windows
		/// is 3 and so on, and those integers are what go into request URLs.
		/// </summary>
		NotYetDetermined = -1,
		Unknown,
		Editor,
		Mac,
		Windows,
		MacWeb,
		WindowsWeb,
		Flash,
		Chrome,
		iOSPhone,
		iOSTablet,
		AndroidPhone,
		AndroidTablet,
		Wii,
		Xbox360,
		PS3,
        Unknown2
	}

	public enum BikeAIState
	{
		Following,
		MovingLeft,
		MovingRight,
		AttackingLeft,
		AttackingRight,
		EnterAttack,
		PerformAttack,
		ExitAttack
	}


	public enum CarAction
	{
		cruising,
		turning,
		changingLanes,
		dead
	}



	public enum PowerupType
	{
		None,
		StartWithBoosts,
		HalfDamage,
		DoubleGasTank,
		CrazyPhysics,
		Invincibility,
		DoubleBonusGold
	}

	public enum SpawnRule
	{
		RandomPlace,
		SetXValue,
		PositionScript
	}
	
	public enum DODSpawnType
	{
		spawnByTime,
		spawnByDistance
	}
	
	public enum AA_AdFormat
	{
		Banner300x250 = 1, 
		Banner320x50 = 2,
		AnnouncementLandscape960x640 = 3,
		AnnouncementPortrait640x960 = 4
	}

	public enum SoundLibrary
	{
		Bonus_Coin,
		GUI_Beep,
		GUI_Click,
		Effect_CarCollide,
		Effect_CarSkid,
		Effect_Rubber,
		Effect_CarHonk,
		Enemy_Hit,
		Effect_Whoosh,
		Bonus_Medal,
		Bonus_Fuel,
		GUI_Notice,
		Attack_Kick,
		Attack_Punch,
		Attack_Zap,
		Player_Hit
	}
