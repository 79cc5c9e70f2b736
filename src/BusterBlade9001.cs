/*
 * A melee blade attached to the player's sprite that turns a grounded swipe into a directional
 * slash. update reads the last swipe and calls slash. slash places and enables the damager,
 * records the direction, scale and spawn point, and starts the sword animation. Animation events
 * relayed by BusterBladeAnimationEvents later call spawnSlashEffect, which fires a slash
 * projectile from the recorded values, and then slashEnd, which hides the damager and clears the
 * slashing flag. applyFlashlight must run before any of this, because it parents the blade, wires
 * the relay and sets level bonuses. In preview, updateFlashlightTv repeats a rightward slash on a
 * timer.
 */
using UnityEngine;

public class BusterBlade9001 : FlashlightEntity {

	private const float PREVIEW_DELAY = 2f;

	public Bullet m_slashEffectPrefab;
	public BusterBladeAnimationEvents m_animEvents;
	public Animator m_bladeAnimator;
	public Transform m_horizRightSlashSpawnPoint;
	public Transform m_upwardRightSlashSpawnPoint;
	public Transform m_downwardRightSlashSpawnPoint;

	public const float SLASH_SPEED = 1f;
	/// <summary>
	/// Offsets are multiples of 0.0625 units. A horizontal slash puts the damager 0.375 ahead and
	/// 0.03125 up.
	/// </summary>
	public const float FRONT_OFFSET_X = 0.0625f * 6;
	public const float FRONT_OFFSET_Y = 0.0625f * 0.5f;

	/// <summary>
	/// A vertical slash puts the damager 0.25 back on X and 0.625 along Y, signed by direction:
	/// +0.625 for up, -0.625 for down.
	/// </summary>
	public const float VERTICAL_OFFSET_Y = 0.0625f * 10;
	public const float VERTICAL_OFFSET_X = -0.0625f * 4;

	private float m_previewTimer;

	private bool m_slashing;
	/// <summary>
	/// Written by slash and read later by spawnSlashEffect, so these hold the most recent slash's
	/// values.
	/// </summary>
	private Transform m_currentSlashSpawnPoint;
	private Vector2 m_currentSlashDirection;
	private float m_currentScaleX;
	private string m_currentSlashAnimation;

	/// <summary>
	/// Percent chances copied onto each slash projectile. They stay 0 unless the id and level
	/// branches in applyFlashlight set them.
	/// </summary>
	private int m_projectileSpawnChance;
	private int m_wallSpawnChance;

	public bool slashing{
		get{return m_slashing;}
	}

	public override string fallAnimation{
		get{return "fall-with-sword";}
	}

	public override void applyFlashlight (GameDataEditor.GDEFlashlightData p_flashlightData, int p_upgradeLevel)
	{
		base.applyFlashlight (p_flashlightData, p_upgradeLevel);

		// The damager is armed, but its object stays hidden until slash enables it, so hits land
		// only during a slash.
		m_damager.active = true;
		m_damager.gameObject.SetActive(false);

		//animation -> parent = sprite renderer of player
		transform.SetParent(m_player.spriteRenderer.transform);
		// As a child of the player's sprite, the blade inherits that sprite's transform, including
		// any flip.
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		//animation -> sorting order
		m_renderer.sortingOrder = m_player.spriteRenderer.sortingOrder - 1;
		//animation -> animator events
		m_animEvents.initialize(m_player.animator, this);
		m_bladeAnimator.Play("idle");

		// The bonus is added to the shared multiplier rather than assigned, so each call adds it
		// again. Level 1 adds nothing.
		if(m_flashlightState.id.Equals(GameDataEditor.GDEItemKeys.Flashlight_BusterBlade9000)){
			//MXhater -> levels addressing droprate
			if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_2){
				m_gameController.gameState.heartDropMultiplier += 0.02f;
			}else if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_3){
				m_gameController.gameState.heartDropMultiplier += 0.04f;
			}else if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_4){
				m_gameController.gameState.heartDropMultiplier += 0.06f;
			}
		}else if(m_flashlightState.id.Equals(GameDataEditor.GDEItemKeys.Flashlight_ScorchBlade9000R) || m_flashlightState.id.Equals(GameDataEditor.GDEItemKeys.Flashlight_BlightBlade9000X)){
			//BI -> levels percentages
			if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_1){
				m_projectileSpawnChance = 15;
				m_wallSpawnChance = 0;
			}else if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_2){
				m_projectileSpawnChance = 15;
				m_wallSpawnChance = 30;
			}else if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_3){
				m_projectileSpawnChance = 15;
				m_wallSpawnChance = 30;
			}else if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_4){
				m_projectileSpawnChance = 20;
				m_wallSpawnChance = 45;
			}
		}
	}

	public override void setActive (bool p_active)
	{
		// Only visibility changes here; m_active and the update logic are not touched.
		if(m_renderer){
			m_renderer.enabled = p_active;
		}
	}

	public override void update (float p_deltaTime)
	{
		if(m_active == false){
			Debug.Log("Blade is not active");
			return;
		}

		// A slash starts only on an action while grounded. autoMove is turned on here, and slash
		// turns it off again for vertical slashes.
		if(m_player.input.didAction && m_player.character.Grounded){
			m_player.input.autoMove = true;
			m_slashing = true;
			m_bladeAnimator.enabled = true;
			if(m_player.input.lastSwipeDir == (int)Swipe2.E){
				slash("slash", "slash", Vector2.right);
			}else if(m_player.input.lastSwipeDir == (int)Swipe2.N){
				slash("up-slash", "up", Vector2.up);
			}else if(m_player.input.lastSwipeDir == (int)Swipe2.W){
				slash("slash", "slash", Vector2.left);
			}else if(m_player.input.lastSwipeDir == (int)Swipe2.S){
				slash("down-slash", "down", Vector2.down);
			}else{
				m_slashing = false;
			}
		}
	}

	public void slash(string p_swordAnimation, string p_slashAnimation, Vector2 p_direction){
		m_slashing = true;
		AudioController.Play("BusterBlade");
		// Without a player, the scale falls back to 1.
		m_currentScaleX = m_player ? m_player.facingDirection : 1;
		m_currentSlashDirection = p_direction;
		m_currentSlashAnimation = p_slashAnimation;

		// Left and right both use the right-side spawn point. Mirroring comes only from the facing
		// scale copied onto the effect.
		if(m_currentSlashDirection.Equals(Vector2.right) || m_currentSlashDirection.Equals(Vector2.left)){
			m_damager.transform.localPosition = new Vector2(FRONT_OFFSET_X, FRONT_OFFSET_Y);
			m_currentSlashSpawnPoint = m_horizRightSlashSpawnPoint;
		}else{
			//sprite
			if(m_player){
				// A vertical slash stops automatic movement until slashEnd turns it back on.
				m_player.input.autoMove = false;
			}
			m_damager.transform.localPosition = new Vector2(VERTICAL_OFFSET_X, VERTICAL_OFFSET_Y * m_currentSlashDirection.y);
			m_currentSlashSpawnPoint = m_currentSlashDirection.y > 0 ? m_upwardRightSlashSpawnPoint : m_downwardRightSlashSpawnPoint;
		}


		// Showing the damager here and hiding it in slashEnd limits its hit window to the
		// animation between those two events.
		m_damager.gameObject.SetActive(true);
		m_bladeAnimator.Play(p_swordAnimation);
	}

	public void spawnSlashEffect(){
		Bullet bullet = null;
		// With no current room, the effect is instantiated and initialized directly instead of
		// being spawned through the room.
		if(m_gameController.currentRoom){
			bullet = m_gameController.currentRoom.spawnProjectile<Bullet>(m_slashEffectPrefab.gameObject, true);
		}else{
			bullet = Instantiate(m_slashEffectPrefab.transform).GetComponent<Bullet>();
			bullet.initialize();
		}
		// This depends on a prior slash call, because m_currentSlashSpawnPoint is null until the
		// first slash.
		bullet.position = m_currentSlashSpawnPoint.position;
		bullet.animator.Play(m_currentSlashAnimation);
		bullet.scaleX = m_currentScaleX;
		bullet.m_percentChanceToSpawnBullet = m_projectileSpawnChance;
		bullet.m_percentChanceToSpawnTileEffect = m_wallSpawnChance;
		Debug.LogFormat("Scale X = {0}", bullet.scaleX);
		bullet.shootDefault(SLASH_SPEED, m_currentSlashDirection, true, false);
		Debug.LogFormat("Scale X = {0}", bullet.scaleX);
	}

	public void slashEnd(){
		if(m_player){
			m_player.input.autoMove = true;
		}
		m_damager.gameObject.SetActive(false);
		m_slashing = false;
	}

	protected override void createShadow ()
	{
	}

	/// <summary>
	/// Keeps the blade one step behind whatever order the player uses, matching the offset set in
	/// applyFlashlight.
	/// </summary>
	public override void setSortingOrder (int p_order)
	{
		m_renderer.sortingOrder = p_order - 1;
	}

	public override void setSortingLayer (string p_name)
	{
		m_renderer.sortingLayerName = p_name;
	}

	public override void OnPlayerDeath ()
	{
		// With m_active false, update returns early. Clearing slashing lets the relay resume
		// syncing the run and idle sprites. OnPlayerRevive restores only m_active.
		m_active = false;
		m_slashing = false;
		m_bladeAnimator.Play("idle");
	}

	public override void OnPlayerRevive ()
	{
		m_active = true;
	}

	public override void applyFlashlightForPreview (GameDataEditor.GDEFlashlightData p_flashlightData, int p_upgradeLevel, SpriteAnimation p_playerAnimator)
	{
		base.applyFlashlightForPreview (p_flashlightData, p_upgradeLevel, p_playerAnimator);
		m_animEvents.initialize(p_playerAnimator, this);
		m_previewTimer = PREVIEW_DELAY;
	}

	public override void updateFlashlightTv (float p_deltaTime)
	{
		// The timer counts down from 2 seconds. Each time it reaches zero, a rightward slash plays
		// and the timer resets, so the preview slashes every 2 seconds.
		m_previewTimer -= p_deltaTime;
		if(m_previewTimer <= 0f){
			m_previewTimer = PREVIEW_DELAY;
			slash("slash", "slash", Vector2.right);
		}
	}
}
