/// <summary>
/// Compass directions of a swipe. The values are those of SwipeDirection (N = UP, S = DOWN,
/// W = LEFT, E = RIGHT), so a cast of one compares equal to the input's last swipe.
/// </summary>
public enum Swipe2
{
	N = 0x02,
	S = 0x04,
	W = 0x08,
	E = 0x10
}
