using UnityEngine;

/// <summary>
/// Has no behaviour, and its Start and Update are empty.
/// </summary>
public class HauntedRoom : MonoBehaviour {

  // Use this for initialization
  void Start () {
  }
  
  // Update is called once per frame
  void Update () {
  }
}
