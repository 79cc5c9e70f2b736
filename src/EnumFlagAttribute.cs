using UnityEngine;

/// <summary>
/// Marks an enum field whose value is a combination of flags (Team, DamageType), so the inspector
/// shows it as a mask rather than a single choice.
/// </summary>
public class EnumFlagAttribute : PropertyAttribute
{
	public EnumFlagAttribute()
	{
	}
}
