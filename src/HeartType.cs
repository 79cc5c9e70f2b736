/// <summary>
/// What a heart shows: a health heart, or an armor (soul) heart.
/// </summary>
public enum HeartType
{
	HEALTH,
	ARMOR
}
