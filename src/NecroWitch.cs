/// <summary>
/// Boss of the undead room. Fights and falls as any boss does.
/// </summary>
public class NecroWitch : BossEntity
{
}
