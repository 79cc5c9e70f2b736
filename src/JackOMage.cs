/// <summary>
/// Boss of the pumpkin room. Fights and falls as any boss does.
/// </summary>
public class JackOMage : BossEntity
{
}
