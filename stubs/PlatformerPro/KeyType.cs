// Stand-in for Platformer PRO's PlatformerPro.KeyType: the kind of binding an input key or axis has
// (only used as a parameter type by the callers, so no values are declared).
namespace PlatformerPro
{
	public enum KeyType
	{
	}
}
