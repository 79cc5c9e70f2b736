using UnityEngine;

namespace PlatformerPro {
  /// <summary>
  /// Has no behaviour, and its Start and Update are empty.
  /// </summary>
  public class GooberInput : MonoBehaviour {
 
    public GooberInput() {
    }

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }
  }
}
