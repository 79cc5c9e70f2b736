// Stand-in for Unity's UnityEngine.Camera: an orthographic camera centred on its transform, 100 screen pixels
// to a world unit; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private const float PIXELS_PER_UNIT = 100f;

		/// <summary>The first enabled live camera, or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}

		public float aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3(origin.x + (position.x - Screen.width * 0.5f) / PIXELS_PER_UNIT,
				origin.y + (position.y - Screen.height * 0.5f) / PIXELS_PER_UNIT,
				origin.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3((position.x - origin.x) * PIXELS_PER_UNIT + Screen.width * 0.5f,
				(position.y - origin.y) * PIXELS_PER_UNIT + Screen.height * 0.5f,
				position.z - origin.z);
		}
	}
}
