// Stand-in for Camera Filter Pack's CameraFilterPack_Pixel_Pixelisation: a pixelating camera filter
// (nothing is drawn; it is switched with enabled).
using UnityEngine;

public class CameraFilterPack_Pixel_Pixelisation : MonoBehaviour
{
}
