namespace GlobalInfo
{
	/// <summary>
	/// What a TerrorBehaviour does with an AICommand's pathType: HIDE runs a path and checks at its
	/// end, ATTACK runs one and attacks, RUN runs one and escapes, CROUCH freezes, LOOKING_AROUND looks
	/// around in place and reports FinishCommand.
	/// </summary>
	public enum TerroristCommandPathType
	{
		HIDE = 0,
		ATTACK = 1,
		RUN = 2,
		CROUCH = 3,
		LOOKING_AROUND = 4
	};
	/// <summary>
	/// The pathType the level managers send: the patrol path after mission start, and looking around at it.
	/// </summary>
	public enum PathType
	{
		PatrolPath = 1,
		Missionstart_path = 4
	};
	/// <summary>
	/// An AICommand's commandNo; the managers' FinishCommand alternates the two, and with them paths 0 and 1.
	/// </summary>
	public enum CommandNo
	{
		CMD_IDLE = 0,
		CMD_WALK = 1
	};
}
