// Stand-in for the Blend Modes asset's BlendModes.BlendModeEffect: holds the blend mode of its object's
// graphic (nothing is drawn).
using UnityEngine;

namespace BlendModes
{
	public class BlendModeEffect : MonoBehaviour
	{
		[SerializeField]
		private BlendMode m_blendMode = BlendMode.Normal;

		public BlendMode BlendMode
		{
			get { return m_blendMode; }
			set { m_blendMode = value; }
		}
	}
}
