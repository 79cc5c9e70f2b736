/// <summary>
/// A copy of an entity's health values, passed to the hearts views. A struct, so a new one starts
/// all-zero.
/// </summary>
public struct HealthData
{
	public int currentHealth;
	public int currentArmor;
	public int maxHealth;
	public DamageType immunities;
	public DamageType sicknesses;
}
