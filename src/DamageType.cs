using System;

/// <summary>
/// Kinds of damage, as single-bit flags: Health keeps immunities and sicknesses as combinations of
/// them and tests one with "&amp;".
/// </summary>
[Flags]
public enum DamageType
{
	PHYSICAL = 1 << 0,
	FIRE = 1 << 1,
	POISON = 1 << 2,
	PROJECTILE = 1 << 3,
	FLOOR_HAZARD = 1 << 4,
	WALL_HAZARD = 1 << 5
}
