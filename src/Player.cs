/*
 * Turns the platformer character's movement state into sprite animations and applies the run's
 * game-state modifiers to the player. initialize sets health, speed, the flashlight and the damage
 * multipliers when a room is set up. applyModifications can run again later to reapply those
 * values. Each frame, update moves followers, maps state changes to animations, blinks the sprite
 * while invincible and drives step sounds. Landing, damage, death, revive and door walks lock the
 * animator through m_forceAnimation and m_playingAnimationFromOutside, and animation callbacks
 * release that lock. Room events spawn and despawn charm familiars and the shield, and the
 * flashlight object supplies the run, idle, rise, fall and land animation names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QuickPool;
using System.Linq;
using PlatformerPro;
using UnityEngine.EventSystems;
using GameDataEditor;
using Random = UnityEngine.Random;

/// <summary>
/// Player class to store references and functions to items within.
/// </summary>
public class Player : Entity
{
	#region CONSTANTS

	// flame speed modifier
	public const float FLAME_SPEED = 0.5f;

	// player locomotion and jump variables
	public const float SPEED = 3f;

	#endregion

	#region FIELDS & PROPERTIES

	// events
	public event Action playerDeath = delegate { };
	/// <summary>
	/// Both events start with an empty delegate, so playerDeath() and playerRevive() can be invoked
	/// directly even when nothing has subscribed.
	/// </summary>
	public event Action playerRevive = delegate { };

	// general fields
	[SerializeField] private SpriteRenderer m_characterRenderer;
	public Transform m_pivot;
	public float m_followDuration;
	public Transform m_followTarget;
	public Transform m_deathPosition;
	public SpriteAnimation m_criticalSweat;

	public Transform m_treasureSpawnPoint;
	public Transform m_treasureJumpTarget;

	public Transform m_floorEffectParticlePrefab;

	public SpriteAnimation m_halo;

	// charmFields
	public Goober m_gooberPrefab;
	public Boobat m_boobatPrefab;
	public Reaper m_reaperPrefab;
	public FireflyFamiliar m_fireflyPrefab;
	public BubbleGumShield m_bubbleGumShieldPrefab;
	public SpriteAnimation m_bigSoulPrefab;

	// molli fields
	public Bullet m_molliShockwave;
	public FlambeauFlame m_molliFlamePrefab;

	// step sounds
	public StepSounds m_stepSounds;

	// private fields
	private AnimationState m_animState;
	/// <summary>
	/// While true, updateAnimations skips both landing handling and the state switch. land,
	/// OnDamaged, OnDeath and playWalkThroughDoorAnimation set it, and animation callbacks or
	/// revive clear it.
	/// </summary>
	private bool m_forceAnimation;

	/// <summary>
	/// Base invincibility length in seconds, set to 1 in initialize. The effective length is this
	/// value times gameState.invincibilityTimeMultiplier.
	/// </summary>
	private float m_invincibilityTime;
	/// <summary>
	/// Time accumulated while m_health.invincible is set. OnDamaged, revive and cancelInvincibility
	/// reset it to 0, but updateInvincibility does not.
	/// </summary>
	private float m_invincibilityTimer;

	private GroundMovement_Digital m_groundMovement;
	private GroundMovement_Physics m_physicsMovement;
	private AirMovement_Digital m_airMovement;
	private AutoMoveInputController m_input;
	private GameState m_gameState;
	private PlayerData m_playerData;
	private FlashlightEntity m_flashlight;

	/// <summary>
	/// Looked up in initialize by the floor effect prefab's name. It supplies the dust effects for
	/// jumps and landings.
	/// </summary>
	private Pool m_floorEffectPool;
	/// <summary>
	/// A second lock on updateAnimations, used by OnDamaged and by outside code through the
	/// playingAnimationFromOutside property. land also checks it before playing its follow-up
	/// animation.
	/// </summary>
	private bool m_playingAnimationFromOutside;

	// effects
	private List<Familiar> m_familiars;

	// words of power
	protected Reaper m_reaper;
	protected Boobat m_boobat;
	protected Goober m_goober;
	protected FireflyFamiliar m_firefly;
	protected BubbleGumShield m_bubbleGumShield;

	// followers
	protected List<IFollower> m_followers;

	/// <summary>
	/// Fetched in initialize. facingDirection, updateAnimations and applyModifications depend on it
	/// being set.
	/// </summary>
	protected PlatformerPro.Character m_character;

	#endregion

	#region ACCESSORS

	public GameController gameController
	{
		get { return m_gameController; }
	}
	public bool playingAnimationFromOutside
	{
		get { return m_playingAnimationFromOutside; }
		set { m_playingAnimationFromOutside = value; }
	}

	public bool forceAnimation
	{
		get { return m_forceAnimation; } 
		set { m_forceAnimation = value; }
	}

	public PlatformerPro.Character character
	{
		get { return m_character; }
	}

	/// <summary>
	/// The getter reads the character's last faced direction. The setter pushes the value into the
	/// input controller and both ground movements, but not into airMovement.
	/// </summary>
	public int facingDirection
	{
		get { return m_character.LastFacedDirection; }
		set
		{
			input.horizontalDirection = value;
			groundMovement.resetFacingDirection(value);
			physicsMovement.resetFacingDirection(value);
		}
	}

	public float speed
	{
		// Reports the speed of whichever ground movement applyModifications makes default: physics
		// maxSpeed when slippery, otherwise the digital movement's speed. The setter writes all
		// three movements so that switching between them keeps the same speed.
		get { return m_gameController.gameState.slippery ? physicsMovement.maxSpeed : groundMovement.speed; }
		set
		{
			groundMovement.speed = value;
			physicsMovement.maxSpeed = value;
			airMovement.airSpeed = value;
		}
	}

	/// <summary>
	/// Lazily cached lookup. If no child component is found, the field stays null and the search
	/// repeats on every access. The other movement and input accessors below work the same way.
	/// </summary>
	public GroundMovement_Digital groundMovement
	{
		get
		{
			if (m_groundMovement == null)
			{
				m_groundMovement = GetComponentInChildren<GroundMovement_Digital>();
			}

			return m_groundMovement;
		}
	}
	public GroundMovement_Physics physicsMovement
	{
		get
		{
			if (m_physicsMovement == null)
			{
				m_physicsMovement = GetComponentInChildren<GroundMovement_Physics>();
			}

			return m_physicsMovement;
		}
	}

	public AirMovement_Digital airMovement
	{
		get
		{
			if (m_airMovement == null)
			{
				m_airMovement = GetComponentInChildren<AirMovement_Digital>();
			}

			return m_airMovement;
		}
	}

	public AutoMoveInputController input
	{
		get
		{
			if (m_input == null)
			{
				m_input = GetComponentInChildren<AutoMoveInputController>();
			}
			return m_input;
		}
	}

	#endregion

	#region METHODS

	// initialize is called before start but it happens when a room is initialized
	public override void initialize()
	{
		// call base
		base.initialize();

		// initialize must run before the other methods, because it creates the familiar and
		// follower lists and caches the character that they dereference.
		m_character = GetComponent<PlatformerPro.Character>();
		m_familiars = new List<Familiar>();
		m_followers = new List<IFollower>();

		m_animator.Play("idle");

		// jump/landing variables
		m_invincibilityTime = 1f;

		// shadow offsets
		m_shadowPixelOffset = 3;
		m_shadowSortingOffset = 2;

		// get game state and apply game states
		m_gameState = m_gameController.gameState;

		// Until the tutorial gameplay is finished, health is a fixed 6 with no armor. Afterwards,
		// health and armor are heart counts scaled by HEART_HEALTH_VALUE; for example, 3 starting
		// hearts give a max health of 3 × HEART_HEALTH_VALUE.
		if (!m_dataController.playerData.tutorialData.tutorialGameplayFinished)
		{
			m_health.maxHealth = 6;
			m_health.currentHealth = m_health.maxHealth;
			m_health.currentArmor = 0;
		}
		else
		{
			m_health.maxHealth = m_gameState.startingHearts * GameSettings.HEART_HEALTH_VALUE;
			m_health.currentHealth = m_health.maxHealth;
			m_health.currentArmor = m_gameState.startingSoulHearts * GameSettings.HEART_HEALTH_VALUE;
		}
		
		m_playerData = m_dataController.playerData;

		m_gameHud.m_heartContainer.setHealth(m_health);

		// With SPEED 3 and a speedMultiplier of 1.2, all three movements get 3.6.
		// applyModifications repeats this assignment.
		speed = SPEED * m_gameState.speedMultiplier;

		// initialize step sounds
		m_stepSounds.initialize(this);

		m_floorEffectPool = PoolsManager.Instance[m_floorEffectParticlePrefab.name];

		setCriticalSweatActive(false);

		// The flashlight is created here because updateAnimations reads its animation names, and
		// many methods call m_flashlight without a null check.
		changeFlashlight(m_gameState.equipedFlashlight);
		
		// Re-reads the game state and applies damage multipliers, the movement type and charm
		// spawns on top of the values set above.
		applyModifications();
	}

	public void updateHealthAnimated()
	{
		if (m_gameHud)
		{
			m_gameHud.m_heartContainer.updateHealthAnimated();
		}
	}

	/// <summary>
	/// Sets up the player at their room entrance
	/// </summary>
	public void setupForRoomEntrance()
	{
		m_forceAnimation = false;
		m_animator.Play("idle");
		m_renderer.color = Color.white;
		
		if (m_shadow != null)
		{
			SpriteRenderer shadowRenderer = m_shadow.GetComponent<SpriteRenderer>();
			// Resets the shadow tint while keeping the configured m_shadowAlpha, since the blink
			// and death handling change visibility elsewhere.
			Color col = "#04001e".ToColor();
			col.a = m_shadowAlpha;
			shadowRenderer.color = col;
		}
	}

	public void hideFlashlight()
	{
		m_flashlight.setActive(false);
	}

	public void showFlashlight()
	{
		m_flashlight.setActive(true);
	}
	#endregion

	#region UPDATE

	// Player update
	public override void update(float p_deltaTime)
	{
		// update player variants
		updateFollowers(p_deltaTime);
		// Followers move first, then animations react to the new movement state, then
		// invincibility blinking and step sounds run.
		updateAnimations();
		updateInvincibility(p_deltaTime);
		updateSteps(p_deltaTime);
	}

	/// <summary>
	/// Plays animations based on the character's movement state.
	/// </summary>
	public void updateAnimations()
	{
		// Animations change only on a movement state transition, and only when neither lock is
		// held, so the current animation is not restarted every frame.
		if (m_animState != character.AnimationState && !m_forceAnimation && !m_playingAnimationFromOutside)
		{
			/// Do things based on what state you are going into
			// if landing is coming
			if (m_animState == AnimationState.AIRBORNE && character.AnimationState == AnimationState.WALK)
			{
				land(m_flashlight.runAnimation);
			}

			if (m_animState == AnimationState.AIRBORNE && character.AnimationState == AnimationState.IDLE_ALT0)
			{
				land("idle-wall");
			}

			// if landing after fall from height
			if (m_animState == AnimationState.FALL && character.AnimationState == AnimationState.WALK)
			{
				land(m_flashlight.runAnimation);
			}

			if (m_animState == AnimationState.FALL && character.AnimationState == AnimationState.IDLE_ALT0)
			{
				land("idle-wall");
			}

			// update the move state
			m_animState = character.AnimationState;

			// if not forcing animation
			if (!m_forceAnimation && !m_playingAnimationFromOutside)
			{
				/// Play animations based on state
				switch (m_animState)
				{
					case AnimationState.IDLE:
						m_animator.Play(m_flashlight.idleAnimation);
						break;

					case AnimationState.IDLE_ALT0:
						m_animator.Play("idle-wall");
						break;

					case AnimationState.WALK:
						m_animator.Play(m_flashlight.runAnimation);
						break;

					// Jump plays a sound and spawns a pooled dust effect that despawns itself when
					// its "jump-launch" animation ends. The player's launch animation then
					// switches to the rising animation, but only if the state is still JUMP and
					// nothing has forced another animation in the meantime.
					case AnimationState.JUMP:
						AudioController.Play("Jump");
						GameObject floorEffect = m_floorEffectPool.Spawn(position, Quaternion.identity);
						floorEffect.transform.position = position;
						SpriteAnimation floorAnim = floorEffect.GetComponentInChildren<SpriteAnimation>();
						floorAnim.PlayWithCallBack("jump-launch", () =>
						{
							m_floorEffectPool.Despawn(floorEffect);
						});
						m_animator.PlayWithCallBack("jump-launch", () => {
							if (m_animState == AnimationState.JUMP && !m_forceAnimation)
							{
								m_animator.Play(m_flashlight.risingAnimation);
							}
						});
						break;

					case AnimationState.AIRBORNE:
						m_animator.Play(m_flashlight.risingAnimation);

						break;

					case AnimationState.FALL:
						m_animator.Play(m_flashlight.fallAnimation);
						break;

					case AnimationState.SLIDE:
						m_animator.Play("slide");
						break;

					case AnimationState.SLIDE_DIR_CHANGE:
						m_animator.Play("slide");
						break;

					// Other states leave whatever animation is already playing.
					default:

						break;
 				}
			}
		}
	}

	/// <summary>
	/// Plays landing dust, sound and the flashlight's land animation with the lock held, then plays
	/// nextAnim.
	/// </summary>
	private void land(string nextAnim)
	{
		m_forceAnimation = true;
		GameObject floorEffect = m_floorEffectPool.Spawn(position, Quaternion.identity);
		floorEffect.transform.position = position;
		SpriteAnimation floorAnim = floorEffect.GetComponentInChildren<SpriteAnimation>();
		floorAnim.PlayWithCallBack("jump-land", () =>
		{
			m_floorEffectPool.Despawn(floorEffect);
		});

		AudioController.Play("Land");

		// spawn shockwaves
		if (m_gameController.gameState.hasShockwaveCharm && m_animState == AnimationState.FALL)
		{
			spawnShockWaves();
		}

		// play land
		m_animator.PlayWithCallBack(m_flashlight.landAnimation, () =>
		{
			m_forceAnimation = false;

			// If both health and armor are at or below 0, the follow-up animation is skipped so a
			// death animation is not replaced. It is also skipped when an outside animation has
			// taken over.
			if (m_player.health.currentHealth <= 0 &&
					m_player.health.currentArmor <= 0)
			{
				return;
			}

			if (!m_playingAnimationFromOutside)
			{
				m_animator.Play(nextAnim);
			}
		});
	}

	// Update player invincibility
	public void updateInvincibility(float p_delta)
	{
		// During the death animation the sprite is kept visible and no blinking or timing runs.
		if (m_animator.currentAnimationName.Equals("death"))
		{
			m_renderer.enabled = true;

			return;
		}
		if (m_health.invincible)
		{
			// The sprite, shadow and flashlight are hidden on any frame not divisible by 4, so
			// they show one frame in four.
			if (GameTime.frameCount % 4 > 0)
			{
				m_renderer.enabled = false;
				m_shadow.gameObject.SetActive(false);
				m_flashlight.setActive(false);
			}
			else
			{
				m_renderer.enabled = true;
				m_shadow.gameObject.SetActive(true);
				m_flashlight.setActive(true);
			}

			m_invincibilityTimer += p_delta;

			GameState gameState = m_gameController.gameState;

			// With the base time of 1 s and a multiplier of 1.5, invincibility ends once the timer
			// reaches 1.5 s, and everything is made visible again.
			if (m_invincibilityTimer >= m_invincibilityTime * gameState.invincibilityTimeMultiplier)
			{
				m_renderer.enabled = true;
				m_health.invincible = false;
				m_shadow.gameObject.SetActive(true);
				m_flashlight.setActive(true);
			}

		}
	}

	/// <summary>
	/// Ends invincibility at once and restores the pieces the blink may have hidden.
	/// </summary>
	public void cancelInvincibility()
	{
		m_invincibilityTimer = 0;
		m_renderer.enabled = true;
		m_health.invincible = false;
		m_shadow.gameObject.SetActive(true);
		m_flashlight.setActive(true);
	}

	public void setFacingDirection()
	{
	}

	public void stopImmediate()
	{
		character.SetVelocityX(0);
	}

	/// <summary>
	/// Toggles only on a change, so "sweat" restarts only when the effect is switched on.
	/// </summary>
	public void setCriticalSweatActive(bool p_active)
	{
		if (m_criticalSweat.gameObject.activeSelf != p_active)
		{
			m_criticalSweat.gameObject.SetActive(p_active);

			if (p_active)
			{
				m_criticalSweat.Play("sweat");
			}
		}
	}

	public void setToForeground()
	{
		// player
		m_characterRenderer.sortingLayerName = "UI";
		m_flashlight.setSortingLayer("UI");

		// familiars
		m_familiars.RemoveAll(x => x == null || !x.m_active);

		for (int i = 0; i < m_familiars.Count; i++)
		{
			m_familiars[i].setToForeground();
		}

		// self shield
		if (m_bubbleGumShield)
		{
			m_bubbleGumShield.setToForeground();
		}
	}

	public void setToMidGround()
	{
		// player
		m_characterRenderer.sortingLayerName = "Default-Midground";
		m_flashlight.setSortingLayer("Default-Midground");

		// familiars
		m_familiars.RemoveAll(x => x == null || !x.m_active);

		for (int i = 0; i < m_familiars.Count; i++)
		{
			m_familiars[i].setToMidground();
		}

		// self shield
		if (m_bubbleGumShield)
		{
			m_bubbleGumShield.setToMidground();
		}
	}

	public void setToDefaultLayer()
	{
		// player
		m_characterRenderer.sortingLayerName = "Default";
		m_flashlight.setSortingLayer("Default");
		
		// familiars
		m_familiars.RemoveAll(x => x == null || !x.m_active);

		for (int i = 0; i < m_familiars.Count; i++)
		{
			m_familiars[i].setToDefaultLayer();
		}

		// self shield
		if (m_bubbleGumShield)
		{
			m_bubbleGumShield.setToDefaultLayer();
		}
	}

	public void setToBackLayer()
	{
		// player
		m_characterRenderer.sortingLayerName = "Default";
		// Places the player behind other Default-layer sprites, with the flashlight at -2 so it
		// stays behind the player. Familiars and the shield go to -1.
		m_characterRenderer.sortingOrder = -1;
		m_flashlight.setSortingLayer("Default");
		m_flashlight.setSortingOrder(-2);

		// familiars
		m_familiars.RemoveAll(x => x == null || !x.m_active);

		for (int i = 0; i < m_familiars.Count; i++)
		{
			m_familiars[i].setToDefaultLayer();
			m_familiars[i].spriteRenderer.sortingOrder = -1;
		}

		// self shield
		if (m_bubbleGumShield)
		{
			m_bubbleGumShield.setToDefaultLayer();
			m_bubbleGumShield.spriteRenderer.sortingOrder = -1;
		}
	}

	/// <summary>
	/// Unity's per-frame Update, separate from the update(p_deltaTime) hook above.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		// critical heart sweat
		if (m_health != null && m_dataController.playerData.tutorialData.tutorialGameplayFinished)
		{
			// The sweat shows when health plus armor is between 1 and 4: for example, 3 health + 1
			// armor shows it, and 0 total hides it. It is only checked after the tutorial.
			setCriticalSweatActive(m_health.currentHealth + m_health.currentArmor <= 4 && m_health.currentHealth + m_health.currentArmor > 0);
		}

		// halo
		if (m_halo)
		{
			// The halo tracks the player's sorting layer and stays one order in front of the
			// player.
			m_halo.spriteRenderer.sortingLayerName = m_renderer.sortingLayerName;
			m_halo.spriteRenderer.sortingOrder = m_renderer.sortingOrder + 1;
		}

		// check ground
		if (m_gameController.currentRoom != null)
		{
			// Clamps the player so it never goes below the floor at index 0 of the current room.
			if (position.y < m_gameController.currentRoom.getFloorYPos(0))
			{
				position = new Vector2(position.x, m_gameController.currentRoom.getFloorYPos(0));
			}
		}
	}

	public void updateSteps(float p_gameTime)
	{
		m_stepSounds.update(p_gameTime);
	}

	// Used for ignoring raycast from player, unused
	private bool isPointerOverUIObject()
	{
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}

	/// <summary>
	/// Restores health to the maximum. When max health is 0, 12 armor is granted so the player is
	/// not left with nothing after reviving.
	/// </summary>
	public override void revive()
	{
		m_animator.cacheKeyFrameAction = null;
	    if (m_health.maxHealth == 0)
	    {
		    m_health.currentArmor = 12;
	    }

	    m_health.currentHealth = m_health.maxHealth;

        // give hud first
		if (gameHud != null)
		{
			gameHud.animateHealthRevive();
		}

		m_flashlight.setActive(false);

		// Clears the animation lock and restarts invincibility from 0. The music cue comes 0.9 s
		// later through a DOTween delayed call.
		m_animState = AnimationState.IDLE;
		m_forceAnimation = false;
		m_invincibilityTimer = 0;
		m_health.invincible = true;
		m_flashlight.setDamager(true);
		m_flashlight.OnPlayerRevive();

		DG.Tweening.DOVirtual.DelayedCall(0.9f, () =>
		{
			AudioController.Play("ContinueRevive");
		});

		m_animator.PlayWithOnKeyFrameEvent("revive", (frame) =>
	    {
		    // Keyframe events are ignored once another animation has replaced "revive".
		    if (!m_animator.currentAnimationName.Equals("revive"))
		    {
			    return;
		    }

		    // Frames 24–35 cycle through three flash colors, one per frame and four times over,
		    // and frame 36 stops the flash.
		    if (frame == 24)
			{
                m_effectsController.ScreenFlashInstant("#b34ceb".ToColor());
            }
            if (frame == 25)
            {
                m_effectsController.ScreenFlashInstant("#ffffff".ToColor());
            }
            if (frame == 26)
            {
                m_effectsController.ScreenFlashInstant("#fd87b8".ToColor());
            }
            if (frame == 27)
            {
                m_effectsController.ScreenFlashInstant("#b34ceb".ToColor());
            }
            if (frame == 28)
            {
                m_effectsController.ScreenFlashInstant("#ffffff".ToColor());
            }
            if (frame == 29)
            {
                m_effectsController.ScreenFlashInstant("#fd87b8".ToColor());
            }
            if (frame == 30)
            {
                m_effectsController.ScreenFlashInstant("#b34ceb".ToColor());
            }
            if (frame == 31)
            {
                m_effectsController.ScreenFlashInstant("#ffffff".ToColor());
            }
            if (frame == 32)
            {
                m_effectsController.ScreenFlashInstant("#fd87b8".ToColor());
            }
            if (frame == 33)
            {
                m_effectsController.ScreenFlashInstant("#b34ceb".ToColor());
            }
            if (frame == 34)
            {
                m_effectsController.ScreenFlashInstant("#ffffff".ToColor());
            }
            if (frame == 35)
            {
                m_effectsController.ScreenFlashInstant("#fd87b8".ToColor());
            }
            if (frame == 36)
            {
                m_effectsController.StopScreenFlash();
            }
            
            // At frame 60 the screen shakes, all spawned entities in a NormalRoom are destroyed,
            // playerRevive is raised, OnEnterRoom restores the flashlight, halo and charms, and
            // all animator callbacks are removed so no further frame events fire.
            if (frame == 60)
            {
	            m_effectsController.ScreenShake(1f);

	            // destroy enemies!
	            NormalRoom normalRoom = m_gameController.currentRoom as NormalRoom;

	            if (normalRoom)
	            {
		            normalRoom.destroyAllSpawnedEntities();
	            }

                playerRevive();
                
                OnEnterRoom();

				m_animator.removeAllCallBacks();
            }
	    });

	}

	#endregion

	#region FOLLOWERS
	/// <summary>
	/// List.Add allows the same follower to be added twice.
	/// </summary>
	public void addFollower(IFollower p_follower)
	{
		m_followers.Add(p_follower);
	}

	public bool containsFollower(IFollower p_follower)
	{
		return m_followers.Contains(p_follower);
	}

	/// <summary>
	/// Matches the exact runtime type of each follower's reference, so subclasses of p_type do not
	/// count.
	/// </summary>
	public bool containsFollower(Type p_type)
	{
		return m_followers.Any(x => x.reference.GetType() == p_type);
	}

	public bool containsFollower(string p_id)
	{
		return m_followers.Any(x => x.id == p_id);
	}

	/// <summary>
	/// Returns null when no follower has this id.
	/// </summary>
	public IFollower getFollower(string p_id)
	{
		return m_followers.Find(x => x.id == p_id);
	}

	public void updateFollowers(float p_delta)
	{
		Vector2 vel = Vector2.zero;
		// Iterates backwards so that RemoveAt does not skip the follower after a removed one.
		for (int i = m_followers.Count - 1; i > -1; i--)
		{
			IFollower follower = m_followers[i];

			// A follower that has reached its objective is notified and then dropped from the
			// list.
			if (follower.hasFollowObjectiveBeenReached())
			{
				follower.followObjectiveReached();
				m_followers.RemoveAt(i);
			} else
			{
				Vector2 target = m_followTarget.position;
				vel = Vector2.zero;
				// vel is reset for each follower and not kept between frames, so each SmoothDamp
				// step starts from zero velocity toward m_followTarget.
				follower.pos = Vector2.SmoothDamp(follower.pos, target, ref vel, m_followDuration, Mathf.Infinity, p_delta);
			}
		}
	}
	#endregion

	#region EVENTS
	/// <summary>
	/// Called when a room starts, and again at the end of revive. It re-enables the flashlight and
	/// rebuilds the halo and charm familiars from the current game state.
	/// </summary>
	public void OnEnterRoom()
	{
		// flashlight
		m_flashlight.setActive(true);
		m_flashlight.OnEnterRoom();

		// The heart meter is told whether max health is 0 or less.
		m_gameHud.m_streakView.refreshHeartMeter(m_player.health.maxHealth <= 0);

        // halo
        if (m_gameController.gameState.reviveOnDeath)
		{
			m_halo.gameObject.SetActive(true);
			m_halo.Play("idle");
        }
		else
		{
			m_halo.gameObject.SetActive(false);
		}

		// charms
		// gooboos
		if (m_gameController.gameState.gooberSpawn)
		{
			// Each spawn method destroys any existing instance first, so repeated room entries
			// keep a single goober, boobat, reaper, firefly and shield.
			spawnGoober();
		}

		// boobats
		if (m_gameController.gameState.boobatSpawn)
		{
			spawnBoobat();
		}

		// reapers
		if (m_gameController.gameState.reaperSpawn)
		{
			spawnReaper();
		}

		// fireflies
		if (m_gameController.gameState.fireflySpawn)
		{
			spawnFirefly();
		}

		// self shield
		if (m_gameController.gameState.bubbleGumShield)
		{
			createBubbleGumShield();
		}

		// Familiars and the shield spawned above are moved to the UI layer along with the player.
		setToForeground();
	}

	public void OnGameStart()
	{
		setToDefaultLayer();
		m_flashlight.OnGameStart();
	}

	public void OnBossDefeated()
	{
		m_familiars.RemoveAll(x => x == null || !x.m_active);

		for (int i = 0; i < m_familiars.Count; i++)
		{
			// Only cursed familiars are despawned when a boss falls; the others stay.
			if (m_familiars[i].cursedFamiliar)
			{
				m_familiars[i].despawn();
			}
		}
	}

	public void OnExitRoom()
	{
		m_flashlight.OnExitRoom();

		// Every active familiar is despawned when the player leaves a room. The shield is not part
		// of m_familiars and is not touched here.
		m_familiars.RemoveAll(x => x == null || !x.m_active);

		for (int i = 0; i < m_familiars.Count; i++)
		{
			m_familiars[i].despawn();
		}
	}
	#endregion

	#region HEALTH
	/// <summary>
	/// Returning false blocks the hit. DamageType is a bit flag, so any damage carrying the
	/// FLOOR_HAZARD bit is ignored with the immunity.
	/// </summary>
	public override bool canBeDamaged(DamageInfo p_damageInfo, Entity p_entity)
	{
		// floor hazard
		if (m_gameController.gameState.floorHazardImmunity && (p_damageInfo.type & DamageType.FLOOR_HAZARD) != 0)
		{
			return false;
		}
		// While the shield has defense, each blocked hit goes to the shield and it pops at 0. For
		// example, with defense 2 the first hit leaves 1, the second pops it, and the third passes
		// through because 0 is not above 0.
		if (m_bubbleGumShield != null && m_bubbleGumShield.m_defense > 0)
		{
			m_bubbleGumShield.doDamage();

			if (m_bubbleGumShield.m_defense <= 0)
			{
				m_bubbleGumShield.pop();
			}

			return false;
		}

		return true;
	}

	public override void OnDamaged(DamageInfo p_damageInfo, Entity p_entity)
	{
		// call base
		base.OnDamaged(p_damageInfo, p_entity);

		// Both locks are held so updateAnimations cannot replace "damaged". The callback releases
		// them and sets m_animState to IDLE.
		m_playingAnimationFromOutside = true;

		m_forceAnimation = true;
		m_invincibilityTimer = 0f;
		m_health.invincible = true;

		setToForeground();

		m_effectsController.ScreenFlash(1, "#fc1d73".ToColor());

        AudioController.Play("Damage");
        m_gameHud.m_streakView.chainBreak();

		m_animator.PlayWithCallBack("damaged", () =>
		{
			setToDefaultLayer();
			m_playingAnimationFromOutside = false;
			m_effectsController.StopScreenFlash();
			m_forceAnimation = false;
			m_animState = AnimationState.IDLE;
		});

		// poison body
		if (m_gameController.gameState.poisonBody && p_entity && p_entity.health)
		{
			p_entity.health.damage(m_flashlight.damager.damageInfo, this);
		}
	}

	public override void OnDeath(DamageInfo p_damageInfo, Entity p_entity)
	{
		// A second call while "death" is already playing returns at once, so events and sounds are
		// not repeated.
		if (m_animator.currentAnimationName.Equals("death"))
		{
		    return;
		}

        playerDeath();

		setToMidGround();

		m_familiars.RemoveAll(x => x == null || !x.m_active);

		for (int i = 0; i < m_familiars.Count; i++)
		{
			m_familiars[i].despawn();
		}

		m_halo.gameObject.SetActive(false);
		m_renderer.enabled = true;
		m_shadow.gameObject.SetActive(true);
		
		m_effectsController.ScreenShake(2f);

		// OnPlayerDeath flashlights event
		m_flashlight.OnPlayerDeath();

		// The lock set here is not released by this method; only revive clears it. The flashlight
		// also stops dealing damage.
		m_forceAnimation = true;
		m_health.invincible = true;
		m_flashlight.setDamager(false);

		AudioController.PauseMusic(0.5f);
		AudioController.Play("DeathHit");
		AudioController.Play("DeathMusic", 1f, 0.622f, 0f);

		// Keyframe events drive the death sequence: flashes on frames 1–3 and a fade, then sounds
		// at frames 12, 15 and 20. The sprite is re-enabled each time in case blinking hid it.
		m_animator.PlayWithOnKeyFrameEvent("death", (frame) =>
		{
			if (frame == 1)
			{
				m_effectsController.ScreenFlashInstant(Color.white);
			}
			if (frame == 2)
			{
				m_renderer.enabled = true;
				m_effectsController.ScreenFlashInstant("#fc1d73".ToColor());
			}
			if (frame == 3)
			{
				m_renderer.enabled = true;
				m_effectsController.StopScreenFlash();
				m_effectsController.BlendModeFade("#3c2f88".ToColor(), BlendModes.BlendMode.Exclusion, 0, 1f, 1f);
			}

			if (frame == 12)
			{
				m_renderer.enabled = true;
				AudioController.Play("DeathSeq1");
				m_flashlight.setActive(false);
			}

			if (frame == 15)
			{
				m_renderer.enabled = true;
				AudioController.Play("DeathSeq2");
			}

			if (frame == 20)
			{
				m_renderer.enabled = true;
				AudioController.Play("DeathSeq3");
				m_effectsController.ScreenShake(1f);
			}
		});
	}
	#endregion

	#region OTHER
	/// <summary>
	/// Safe to call repeatedly. It re-reads gameState, so values changed during a run, such as
	/// charms or multipliers, take effect.
	/// </summary>
	public void applyModifications()
	{
		m_gameState = m_gameController.gameState;

		// health
		m_health.damageMultipliers[DamageType.FIRE] = m_gameState.fireDamageMultiplier;
		m_health.damageMultipliers[DamageType.POISON] = m_gameState.poisonDamageMultiplier;
		m_health.damageMultipliers[DamageType.PHYSICAL] = m_gameState.physicalDamageMultiplier;
		m_health.damageMultipliers[DamageType.PROJECTILE] = m_gameState.projectileDamageMultiplier;

		// heart meter
		m_gameHud.heartContainer.updateHealthAnimated();
		m_gameHud.m_streakView.refreshHeartMeter(m_player.health.maxHealth <= 0);

		// movement
		speed = SPEED * m_gameState.speedMultiplier;

		// Switches the character's default ground movement to physics when slippery and back to
		// digital otherwise. The index changes only when the current default is the other
		// movement.
		if (m_gameState.slippery)
		{
			if (m_character && m_character.Movements != null && m_character.DefaultGroundMovement == groundMovement)
			{
				m_character.DefaultGroundMovementIndex = m_character.Movements.ToList().IndexOf(physicsMovement);
			}
		} else
		{
			if (m_character && m_character.Movements != null && m_character.DefaultGroundMovement == physicsMovement)
			{
				m_character.DefaultGroundMovementIndex = m_character.Movements.ToList().IndexOf(groundMovement);
			}
		}

		// charms
		// reaper
		if (m_gameState.reaperSpawn && m_reaper == null)
		{
			spawnReaper();
		}

		// firefly
		if (m_gameState.fireflySpawn && m_firefly == null)
		{
			spawnFirefly();
		}

		// bubble gum shield
		if (m_gameState.bubbleGumShield)
		{
			createBubbleGumShield();
		}
	}

	/// <summary>
	/// A coroutine that locks animation, runs toward the door at 3 units per second until within
	/// 0.1, snaps to the door and plays "enter-door". For example, a door 1.5 away takes about 0.5
	/// s. The lock stays set when it finishes.
	/// </summary>
	public IEnumerator playWalkThroughDoorAnimation(Vector2 p_doorPosition)
	{
		m_forceAnimation = true;
		m_animator.Play("run");

		float dist = Mathf.Infinity;
		while (dist > 0.1f)
		{
			position = Vector2.MoveTowards(position, p_doorPosition, 3f * Time.deltaTime);
			dist = Vector2.Distance(position, p_doorPosition);
			yield return null;
		}

		position = p_doorPosition;
		m_flashlight.setActive(false);
		m_animator.Play("enter-door");
	}

	/// <summary>
	/// Replaces the current flashlight with a new one built from the game data entry for
	/// p_flashlightId. It is parented at the player's origin with unit scale and matches the
	/// player's sorting order.
	/// </summary>
	public void changeFlashlight(string p_flashlightId)
	{
		if (m_flashlight != null)
		{
			m_flashlight.destroy();
		}

		GDEFlashlightData gdeFlashlight = new GDEFlashlightData(p_flashlightId);

		GameObject flashlightPrefab = Instantiate(gdeFlashlight.prefab);
		flashlightPrefab.transform.SetParent(transform);
		flashlightPrefab.transform.localPosition = Vector2.zero;
		flashlightPrefab.transform.localScale = Vector3.one;

		m_flashlight = flashlightPrefab.GetComponent<FlashlightEntity>();
		m_flashlight.initialize();
		m_flashlight.applyFlashlight(gdeFlashlight);
		m_flashlight.setSortingOrder(sortingOrder);
	}

	public void upgradeFlashlight()
	{
		// The data and state are read before the old flashlight is destroyed, because the new one
		// is rebuilt from them.
		GDEFlashlightData gdeFlashlight = m_flashlight.flashlightData;
		FlashlightState state = m_flashlight.flashlightState;

		// At the maximum number of upgrades, the method returns without touching the flashlight.
		int upgradeLevel = m_flashlight.upgradeLevel;

		if (upgradeLevel < state.upgrades)
		{
			upgradeLevel++;
		} else
		{
			return;
		}

		if (m_flashlight != null)
		{
			m_flashlight.destroy();
		}

		GameObject flashlightPrefab = Instantiate(gdeFlashlight.prefab);
		flashlightPrefab.transform.SetParent(transform);
		flashlightPrefab.transform.localPosition = Vector2.zero;
		// Unlike changeFlashlight, the new flashlight copies the renderer's local scale instead of
		// unit scale.
		flashlightPrefab.transform.localScale = m_renderer.transform.localScale;

		m_flashlight = flashlightPrefab.GetComponent<FlashlightEntity>();
		m_flashlight.initialize();
		m_flashlight.applyFlashlight(gdeFlashlight, upgradeLevel);
	}

	public void spawnShockWaves()
	{
		Bullet shockWave = m_gameController.currentRoom.spawnProjectile<Bullet>(m_molliShockwave.gameObject, true);

		// One shockwave goes each way, starting 0.25 to either side of the player on the floor
		// beneath it.
		shockWave.position = new Vector2(position.x + 0.25f, m_gameController.currentRoom.getFloorYPos(getFloor()));
		shockWave.shootDefault(4, Vector2.right, true);

		shockWave = m_gameController.currentRoom.spawnProjectile<Bullet>(m_molliShockwave.gameObject, true);
		shockWave.position = new Vector2(position.x - 0.25f, m_gameController.currentRoom.getFloorYPos(getFloor()));
		shockWave.shootDefault(4, Vector2.left, true);
	}

	public void spawnFlame()
	{
		FlambeauFlame flambeauFlame = m_gameController.currentRoom.spawnProjectile<FlambeauFlame>(m_molliFlamePrefab.gameObject, true);
		// Spawns the flame behind the player and half a unit up. For example, facing 1 at x = 2
		// gives x = 1.5, and it is shot downward with direction -1.
		flambeauFlame.position = new Vector2(position.x - facingDirection * 0.5f, position.y + 0.5f);
		flambeauFlame.shoot(0.5f, Vector2.down, -facingDirection);
	}

	public void spawnGoober()
	{
		if (m_goober != null)
		{
			m_goober.destroy();
		}

		m_goober = m_gameController.currentRoom.spawnEntity<Goober>(m_gooberPrefab, false);
		// Placed half a unit behind the player on the current floor.
		m_goober.position = new Vector2(position.x - 0.5f * facingDirection, m_gameController.currentRoom.getFloorYPos(getFloor()));
		m_goober.spawn();
		m_familiars.Add(m_goober);
	}

	public void spawnBoobat()
	{
		if (m_boobat != null)
		{
			m_boobat.destroy();
		}

		m_boobat = m_gameController.currentRoom.spawnEntity<Boobat>(m_boobatPrefab, false);
		m_boobat.position = m_boobat.getPositionNextToMolli();
		// scaleX is 1 when the player is to the right of the boobat and -1 otherwise.
		m_boobat.scaleX = position.x > m_boobat.position.x ? 1 : -1;
		m_boobat.spawn();
		m_familiars.Add(m_boobat);
	}

	public void spawnReaper()
	{
		if (m_reaper != null)
		{
			m_reaper.destroy();
		}

		m_reaper = m_gameController.currentRoom.spawnEntity<Reaper>(m_reaperPrefab, false);
		m_reaper.position = m_reaper.getPlayerOffsetPoint();
		m_reaper.scaleX = position.x > m_reaper.position.x ? 1 : -1;
		m_reaper.spawn();
		m_familiars.Add(m_reaper);
	}

	public void spawnFirefly()
	{
		if (m_firefly != null)
		{
			m_firefly.destroy();
		}

		m_firefly = m_gameController.currentRoom.spawnEntity<FireflyFamiliar>(m_fireflyPrefab, false);
		// Only in a TreasureRoom is the firefly placed next to the player; elsewhere it starts at
		// the world origin.
		if (m_gameController.currentRoom is TreasureRoom)
		{
			m_firefly.position = m_firefly.getPositionNextToMolli();
		} else
		{
			m_firefly.position = Vector2.zero;
		}
		m_firefly.spawn();
		m_familiars.Add(m_firefly);
	}

	public void createBubbleGumShield()
	{
		if (m_bubbleGumShield != null)
		{
			m_bubbleGumShield.destroy();
		}

		m_bubbleGumShield = m_gameController.currentRoom.spawnEntity<BubbleGumShield>(m_bubbleGumShieldPrefab, false);
		// The shield is parented to the sprite's transform so it moves with it. Its defense comes
		// from the game state, and it is tracked outside m_familiars, so the layer methods handle
		// it separately.
		m_bubbleGumShield.transform.SetParent(m_renderer.transform);
		m_bubbleGumShield.position = m_renderer.transform.position;
		m_bubbleGumShield.scaleX = 1;
		m_bubbleGumShield.m_defense = m_gameController.gameState.bubbleGumShieldHealth;
	}
	#endregion
}
