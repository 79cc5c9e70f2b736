using System;

/// <summary>
/// Sides of a fight, as single-bit flags: a damager may hit both teams, and hits a hit box only
/// when their teams share a bit.
/// </summary>
[Flags]
public enum Team
{
	PLAYER = 1 << 0,
	ENEMY = 1 << 1
}
