// Stand-in for the Blend Modes asset's BlendModes.BlendMode: how a graphic blends with what is under it.
namespace BlendModes
{
	public enum BlendMode
	{
		Normal,
		Overlay,
		Exclusion
	}
}
