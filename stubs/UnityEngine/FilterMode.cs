// Stand-in for Unity's UnityEngine.FilterMode: how a texture is sampled (kept, not used).
namespace UnityEngine
{
	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}
}
