/*
 * Feeds a PlatformerPro character an auto-run input built from mouse drags and arrow keys. Update
 * polls each frame and sets one-frame flags: left and right set a persistent run direction, up
 * jumps, and down marks a fall. The overridden axis and button properties read those flags. Most
 * of them report nothing unless the current ZennoMexState allows entity updates. The rest of the
 * Input API returns fixed empty values, so rebinding and saving are inert.
 */
using UnityEngine;

namespace PlatformerPro {
	/// <summary>
	/// Allows the Developer to use touch screen devices for game input.
	/// </summary>
	public class AutoMoveInputController : Input {

    private bool m_active;

    public bool     m_autoMove;

    private int     m_lastHorizontalDirection;
    private int     m_horizontalDirection;

    private bool    m_isJumping;
    private bool    m_isFalling;
    private bool    m_didAction;

    /// <summary>
    /// Screen position where the current mouse press began. It is only reset on a new press, so a
    /// long drag keeps measuring from the same start.
    /// </summary>
    private Vector2 fingerStartPos = Vector2.zero;

    /// <summary>
    /// Drag distance in screen pixels that must be exceeded before a drag counts as a swipe.
    /// </summary>
    private float   minSwipeDist = 10f;
    private int     m_lastSwipeDir;
    private bool m_resetFacingDir;

    private ApplicationController m_appController;
    private StateController m_stateController;

    public bool active {
      get {
        return m_active;
      }
      set {
        m_active = value;
      }
    }

    public int horizontalDirection {
      get {
        return m_horizontalDirection;
      }
      set {
        m_horizontalDirection = value;
      }
    }

    public bool isJumping {
      get {
        return m_isJumping;
      }
    }

    public bool isFalling {
      get {
        return m_isFalling;
      }
    }

    public bool didAction {
      get {
        return m_didAction;
      }
    }

    public int lastSwipeDir {
      get {
        return m_lastSwipeDir;
      }
    }

    public bool autoMove {
      get {
        return m_autoMove;
      }
      set {
        m_autoMove = value;
      }
    }

    public bool resetFacingDir {
      get {
        return m_resetFacingDir;
      }
      set {
        m_resetFacingDir = value;
      }
    }

    private int m_direction;
    private bool m_calculateSwipe;

    /// <summary>
    /// Sets m_autoMove to true whatever the inspector holds, and starts the character running
    /// right.
    /// </summary>
    void Start() {
      m_active      = true;
      m_autoMove    = true;
      m_horizontalDirection = 1;

      m_appController   = Singleton<ApplicationController>.Instance;
      m_stateController = m_appController.getController<StateController>();
    }

    public void Update() {
      // If we're off, return immediately.
      if (!m_active) {
        m_isFalling       = false;
        m_isJumping       = false;
        m_didAction       = false;
        return;
      }

      // Mark down the last horizontal direction used.
      m_lastHorizontalDirection = m_horizontalDirection;

      // Just clear jumping and falling.
      m_isFalling       = false;
      m_isJumping       = false;
      m_didAction       = false;

      // Handle swipe input.
      int swipeDirection = getSwipeDirection();

      // Handle directional input.
      if (swipeDirection == SwipeDirection.RIGHT || UnityEngine.Input.GetKeyDown(KeyCode.RightArrow)) {
        m_horizontalDirection = 1;
        m_didAction = true;
      }

      // Handle directional input.
      if (swipeDirection == SwipeDirection.LEFT || UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow)) {
        m_horizontalDirection = -1;
        m_didAction = true;
      }

      // Handle jumping.
      if (swipeDirection == SwipeDirection.UP || UnityEngine.Input.GetKeyDown(KeyCode.UpArrow)) {
        m_isJumping = true;
        m_didAction = true;
      }

      // Handle falling.
      if (swipeDirection == SwipeDirection.DOWN || UnityEngine.Input.GetKeyDown(KeyCode.DownArrow)) {
        m_isFalling = true;
        m_isJumping = false;
        m_didAction = true;
      }

      // Store the current swipe in the previous swipe.
      m_lastSwipeDir = swipeDirection;
    }

    /// <summary>
    /// Returns the stored direction every frame with no input needed, which makes the character
    /// keep running. It returns 0 while the game state stops entity updates.
    /// </summary>
    public override float HorizontalAxis {
      get {
        if (!m_autoMove) {
          return 0;
        }

        ZennoMexState state = m_stateController.getState() as ZennoMexState;
        if (state.updateEntities) {
          return m_horizontalDirection;
        }
        return 0.0f;
      }
    }

    public override int HorizontalAxisDigital {
      get {
        if (!m_autoMove) {
          return 0;
        }
        ZennoMexState state = m_stateController.getState() as ZennoMexState;
        if (state.updateEntities) {
          return m_horizontalDirection;
        }
        return 0;
      }
    }

    /// <summary>
    /// Unlike the axis values, this ignores updateEntities and never reports UP while autoMove is
    /// on.
    /// </summary>
    public override ButtonState HorizontalAxisState {
      get {
        if (!m_autoMove) {
          return ButtonState.NONE;
        }

        if (m_lastHorizontalDirection == m_horizontalDirection) {
          return ButtonState.HELD;
        }
        return ButtonState.DOWN;
      }
    }

    /// <summary>
    /// -1 only on the single frame a fall was requested.
    /// </summary>
    public override float VerticalAxis {
      get {
        return m_isFalling ? -1 : 0;
      }
    }

    public override int VerticalAxisDigital {
      get {
        return m_isFalling ? -1 : 0;
      }
    }

    public override ButtonState VerticalAxisState {
      get {
        ZennoMexState state = m_stateController.getState() as ZennoMexState;
        if (state.updateEntities) {
          if (m_isFalling)
            return ButtonState.DOWN;
        }
        return ButtonState.UP;
      }
    }

    public override float AltHorizontalAxis {
      get {
          return 0.0f;
      }
    }

    public override int AltHorizontalAxisDigital {
        get {
          return 0;
        }
    }

    public override ButtonState AltHorizontalAxisState {
        get {
          return ButtonState.UP;
        }
    }

    public override float AltVerticalAxis {
        get {
          return 0.0f;
        }
    }

    public override int AltVerticalAxisDigital {
        get{
          return 0;
        }
    }

    public override ButtonState AltVerticalAxisState {
        get{
          return ButtonState.UP;
        }
    }

    /// <summary>
    /// Reports DOWN only on the frame a jump was requested and UP otherwise, never HELD.
    /// </summary>
    public override ButtonState JumpButton {
      get {
        ZennoMexState state = m_stateController.getState() as ZennoMexState;
        if (state.updateEntities) {
          if (m_isJumping) {
            return ButtonState.DOWN;
          }
        }
        return ButtonState.UP;
      }
    }

    public override ButtonState RunButton {
      get {
        return ButtonState.UP;
      }
    }

    public override ButtonState PauseButton {
      get {
        return ButtonState.UP;
      }
    }

    /// <summary>
    /// Tied to the fall flag, so a down swipe or Down arrow also reports the action button as DOWN
    /// in that frame.
    /// </summary>
    public override ButtonState ActionButton {
      get {
        ZennoMexState state = m_stateController.getState() as ZennoMexState;
        if (state.updateEntities) {
          if (m_isFalling) {
            return ButtonState.DOWN;
          }
        }
        return ButtonState.UP;
      }
    }

    public override bool AnyKey {
      get {
          return false;
      }
    }

    public override ButtonState GetActionButtonState(int buttonIndex) {
        return ButtonState.UP;
    }

    public override void ForceButtonState(int index, ButtonState state) {
        
    }

    public override bool SetAxis(KeyType type, string axis, bool reverseAxis) {
        return false;
    }

    public override bool SetKey(KeyType type, KeyCode keyCode) {
        return false;
    }

    public override bool SetKey(KeyType type, KeyCode keyCode, int keyNumber) {
        return false;
    }

    public override KeyCode GetKeyForType(KeyType type, int keyNumber) {
        return KeyCode.None;
    }

    public override string GetAxisForType(KeyType type) {
        return string.Empty;
    }

    public override bool SaveInputData() {
        return false;
    }

    public override bool LoadInputData(string dataName) {
        return false;
    }

    public override void LoadInputData(StandardInputData data) {
        
    }

    /// <summary>
    /// Once the held mouse has moved more than minSwipeDist from where it was pressed, the larger
    /// axis of the drag decides the swipe. A drag from (0,0) to (12,-5) has length 13, above 10;
    /// |x| exceeds |y|, so it gives RIGHT. Equal axes count as vertical. While the button stays
    /// held past the threshold, the same direction is returned every frame, not once per drag.
    /// </summary>
    public int getSwipeDirection() {
      int swipeDirection = SwipeDirection.ZERO;

      if (UnityEngine.Input.GetMouseButtonDown(0)) {
        fingerStartPos = UnityEngine.Input.mousePosition;
      }

      if (UnityEngine.Input.GetMouseButton(0)) {
        Vector2 current = UnityEngine.Input.mousePosition;
        float swipeDist = (current - fingerStartPos).magnitude;

        if (swipeDist > minSwipeDist) {
          Vector2 swipeVal = current - fingerStartPos;
          Vector2 dir = Vector2.zero;

          if (Mathf.Abs(swipeVal.x) > Mathf.Abs(swipeVal.y)) {
            dir = Vector2.right * Mathf.Sign(swipeVal.x);
          } else {
            dir = Vector2.up * Mathf.Sign(swipeVal.y);
          }

          // dir has only one nonzero component, so only one of these two checks assigns.
          if (System.Math.Abs(dir.x) > float.Epsilon) {
            swipeDirection = dir.x > 0 ? SwipeDirection.RIGHT : SwipeDirection.LEFT;
          }

          if (System.Math.Abs(dir.y) > float.Epsilon) {
            swipeDirection = dir.y > 0 ? SwipeDirection.UP : SwipeDirection.DOWN;
          }
        }
      }
      return swipeDirection;
    }
  }
}
