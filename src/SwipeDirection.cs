/*
 * Swipe codes as separate bit values, with a mapping from a single direction to its unit vector.
 */
using UnityEngine; 

public static class SwipeDirection {
  public const int ZERO = 0x00;
  public const int TAP = 0x01;
  public const int UP = 0x02;
  public const int DOWN = 0x04;
  public const int LEFT = 0x08;
  public const int RIGHT = 0x10;

  /// <summary>
  /// Only exact matches of UP, DOWN, LEFT or RIGHT map to a vector; ZERO, TAP and combined bits all
  /// give Vector2.zero.
  /// </summary>
  public static Vector2 getDirection(int p_swipeDirection) {
    if (p_swipeDirection.Equals(UP)) {
      return Vector2.up;
    }

    if (p_swipeDirection.Equals(DOWN)) {
      return Vector2.down;
    }

    if (p_swipeDirection.Equals(LEFT)) {
      return Vector2.left;
    }

    if (p_swipeDirection.Equals(RIGHT)) {
      return Vector2.right;
    }
    return Vector2.zero;
  }
}
