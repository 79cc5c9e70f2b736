// Stand-in for Unity's UnityEngine.ParticleSystem: no particles are simulated.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
	}
}
