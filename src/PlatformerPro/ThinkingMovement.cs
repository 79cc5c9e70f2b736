using UnityEngine;

namespace PlatformerPro {
  public class ThinkingMovement : SpecialMovement {

    private StateController m_stateController;

    public ThinkingMovement() {
    }

    /// <summary>
    /// The StateController is looked up as a component on the ApplicationController object, not
    /// through getController.
    /// </summary>
    public override Movement Init(Character character) {
      ApplicationController applicationController = Singleton<ApplicationController>.Instance;
      m_stateController = applicationController.GetComponent<StateController>();
      return base.Init(character);
    }

    /// <summary>
    /// The move takes over only during the treasure choice (GAME_TREASURE_THINK) and plays the IDLE_ALT0 animation while it does.
    /// </summary>
    public override bool WantsSpecialMove() {
      return m_stateController.currentState == StateDefinition.GAME_TREASURE_THINK;
    }

    public override AnimationState AnimationState {
      get {
        return AnimationState.IDLE_ALT0;
      }
    }
  }
}
