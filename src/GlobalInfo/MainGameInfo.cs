using UnityEngine;

namespace GlobalInfo
{	
	/// <summary>
	/// This static state lasts for the whole run and is not reset on scene load. heliDestroyed is
	/// set by FighterBehaviour and stops launchers firing.
	/// </summary>
	public static class MainGameInfo  {
		/// <summary>
		/// for tilt 
		/// </summary>
		public static float axisValue;
		/// <summary>
		/// This is the vertical partner of the axisValue tilt reading.
		/// </summary>
		public static float vaxisValue;
		/// <summary>
		/// The current level.
		/// </summary>
		public static GameLevel currentLevel;		
		/// <summary>
		/// The score.
		/// </summary>
		public static int score;
		/// <summary>
		/// The real time.
		/// </summary>
		public static float realTime;
		/// <summary>
		/// The health.
		/// </summary>
		public static int health = 200;
		/// <summary>
		/// The index of the max level.
		/// </summary>
		public static int maxLevelIndex;
		/// <summary>
		/// The sound flag.
		/// </summary>
		public static bool soundFlag = true;
		/// <summary>
		/// The music flag.
		/// </summary>
		public static bool musicFlag = true;
		/// <summary>
		/// The max GTG ammo.
		/// </summary>
		public static int maxGTGAmmo = 500;
		/// <summary>
		/// The max GTA ammo.
		/// </summary>
		public static int maxGTAAmmo = 20;
		/// <summary>
		/// The is fired rocket.
		/// </summary>
		public static bool isFiredRocket;
		/// <summary>
		/// The pause flag.
		/// </summary>
		public static bool pauseFlag;
		/// <summary>
		/// The first state flag.
		/// </summary>
		public static bool firstStateFlag;
		/// <summary>
		/// The heli destroyed flag.
		/// </summary>
		public static bool heliDestroyed;
		/// <summary>
		/// The level five purchased flag.
		/// </summary>
		public static int level_five_purchased;
		/// <summary>
		/// The level six purchased flag.
		/// </summary>
		public static int level_six_purchased;
		/// <summary>
		/// The level seven purchased flag.
		/// </summary>
		public static int level_seven_purchased;
		/// <summary>
		/// The actioncamera state.
		/// </summary>
		public static bool actioncameraState;
		/// <summary>
		/// The gamestarted flag
		/// </summary>
		public static bool gamestarted;
		/// <summary>								
		/// The missiontime.
		/// </summary>
		public static float missiontime;
		/// <summary>
		/// The missionend flag.
		/// </summary>
		public static bool missionend;
		/// <summary>
		/// This starts true and is not tied to any camera in this class.
		/// </summary>
		public static bool maincameravisible = true;
	}
	
}
