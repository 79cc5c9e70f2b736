// Stand-in for the Anti-Cheat Toolkit's namespace CodeStage.AntiCheat.ObscuredTypes: the game imports the
// namespace but uses none of its types, so this empty marker only makes the namespace exist.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal static class NamespaceMarker
	{
	}
}
