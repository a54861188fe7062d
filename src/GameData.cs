/*
 * Shared enumerations that name the game's categories, such as items, input and camera modes,
 * scores, races, audio, currencies, pop-ups, launch modes, vehicles and users. They hold only
 * named constants and no behaviour. Apart from CollisionLayer, each member takes its default
 * value, counting up from zero in declaration order.
 */
using UnityEngine;

public enum ItemType
{
	Prize,
	Vehicle,
	GameMode,
	IAPItem,
	LeaderboardPrize,
	/// <summary>
	/// None comes last, so its underlying value is 5, after every real item kind.
	/// </summary>
	None
}

public enum InputMode
{
	Joystick,
	Tilt,
	Chopper
}

public enum CameraMode
{
	RC,
	Racing
}

public enum ScoreType
{
	Gold,
	Silver,
	Bronze,
	Default
}

public enum StageType
{
	Garage,
	House
}

public enum RaceType
{
	Easy,
	Medium,
	Difficult
}

public enum AudioMode
{
	On,
	Off
}

public enum AudioLayer
{
	Music,
	Environment,
	UI,
	Gameplay,
	Vehicle
}

public enum StatisticType
{
	LastTime,
	Daily,
	Weekly
}

public enum CurrencyCode
{
	CO,
	RM
}

public enum StatType
{
	Energy,
	Boost
}

public enum PopUpType
{
	Info,
	TwoButton
}

public enum CollisionLayer
{
	/// <summary>
	/// Explicit values make casts to int give 8 and 9 rather than 0 and 1.
	/// </summary>
	Collectable = 8,
	Player = 9
}

public enum LevelEndMode
{
	Replay,
	Return,
	Exit,
	/// <summary>
	/// None is last here too, with underlying value 3.
	/// </summary>
	None
}

public enum LaunchMode
{
	Production,
	Test,
	Tutorial
}

/// <summary>
/// Order matches the vehicle prefabs; the starter vehicle comes first.
/// </summary>
public enum VehicleType
{
	Travis,
	Bull,
	Tiger,
	Chopper
}

/// <summary>
/// Tags of the collectable items on the tracks.
/// </summary>
public enum TagType
{
	Checkpoint,
	FinalCheckpoint
}

public enum Direction
{
	Left,
	Right,
	Up,
	Down
}

public enum UserType
{
	Unregistered,
	Facebook
}

public enum VehicleClass
{
	Car,
	Tank,
	Helicopter
}
