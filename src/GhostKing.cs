/// <summary>
/// Boss of the haunted room: the crowned ghost. Fights and falls as any boss does.
/// </summary>
public class GhostKing : BossEntity
{
}
