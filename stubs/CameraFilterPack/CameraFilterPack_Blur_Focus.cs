// Stand-in for Camera Filter Pack's CameraFilterPack_Blur_Focus: a camera blur around a centre point
// (nothing is drawn; it holds its settings and is switched with enabled).
using UnityEngine;

public class CameraFilterPack_Blur_Focus : MonoBehaviour
{
	public float CenterX;
	public float CenterY;
}
