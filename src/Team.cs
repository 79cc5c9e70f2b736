using System;

/// <summary>
/// Sides of a fight, as single-bit flags: a damager hits a hit box of the other team, and one
/// flagged as both teams hits any.
/// </summary>
[Flags]
public enum Team
{
	PLAYER = 1 << 0,
	ENEMY = 1 << 1
}
