namespace GlobalInfo
{
	public enum MissionEndState
	{
		fail_notCleared = 0,						// Not performing mission
		fail_enemyEscaped = 1,						// Enemies escaped mission time
		fail_playerdead = 2,						// Player died
		fail_NotAllEnemyHeadshot = 3,				// Not all enemies headshotted
		fail_killhostage = 4,						// Player killed hostages, for example, by Bomb
		fail_hostagekillbyenemy = 5,				// Enemy killed hostages
		success_allEnemyheadshot = 6,				// Headshotted all enemies
		success_cleared = 7,						// All enemies killed
		time_over = 8
	};
	public enum GameLevel
	{
		FirstStage = 0,
		SecondStage,
		ThirdStage,
		ForthStage,
		FifthStage,
		SixthStage
	};
	public enum AIType
	{
		Idle = 0,
		Aggresive
	};
	public enum AIState
	{
		Idle = 0,
		Normal,
		Hard
	};
}
