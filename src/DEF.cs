using UnityEngine;

/// <summary>
/// Shared constants and enums used across the game's scripts. Several enums start with a none or
/// Unchanged member, which is their default value of 0.
/// </summary>
public static class DEF
{
	// Far outside any level, so no sighting can land on it.
	public static readonly Vector3 RESET_POSITION = new Vector3(-100000.0f, -100000.0f, -100000.0f);
}

public enum eLogicState
{
	/// <summary>
	/// As the first member, this is also the default of any field left unset.
	/// </summary>
	Unchanged,
	True,
	False
}

public enum eDifficultyLevels
{
	Easy,
	Medium,
	Hard,
	Impossible
}

public enum eConversationState
{
	NotSpoken,
	Speaking,
	Spoke,
	/// <summary>
	/// count is the number of real states, 3, not a state itself.
	/// </summary>
	count
}

public enum eGiveObjectState
{
	Unchanged,
	Wanted,
	Given,
	Refused
}

public enum ePreacherMorality
{
	Light,
	Dark
}

public enum eRotationAxis
{
	RightX,
	UpY,
	ForwardZ
}

public enum eUsageAnimation
{
	Standing,
	StandingNoOrient
}

public enum ePlayerInteractTypeUse
{
	none,
	TurnOn,
	CageBreakOut,
	CageClose
}

public enum ePlayerInteractTypeNonLethal
{
	none,
	TrunkHasBodyAlready,
	RetrieveBody,
	Talk,
	StashBody
}

public enum ePlayerInteractTypeThird
{
	none
}

public enum ePlayerInteractTypeLethal
{
	none
}

public enum NPCName
{
	Generic,
	Scooter
}

public enum eAchievementStats
{
	ScooterFreedFromCage
}

public enum eLanguages
{
	English,
	French,
	German,
	Spanish,
	Italian,
	Russian
}

public enum eNarrativeScenario
{
	ScenarioOne,
	ScenarioTwo,
	ScenarioThree,
	ScenarioFour,
	/// <summary>
	/// Count equals 4, the number of scenarios listed before it.
	/// </summary>
	Count
}
