// Stand-in for Camera Filter Pack's CameraFilterPack_Distortion_Wave_Horizontal: a heat-wave camera filter
// (nothing is drawn; it is switched with enabled).
using UnityEngine;

public class CameraFilterPack_Distortion_Wave_Horizontal : MonoBehaviour
{
}
