/*
 * A weapon that may drop a fire projectile at whatever it damages. applyFlashlight reads the
 * upgrade level once and stores the drop chance. OnDidDamage then rolls against that chance on
 * every hit, so applyFlashlight must run first. The preview path only resets the idle animation
 * and leaves the chance as it was.
 */
using UnityEngine;

public class AtomicFenixMX : RegularFlashlight {

	public FlambeauFlame m_mollisFire;

	private float m_dropFlameChance;

	public override void applyFlashlight (GameDataEditor.GDEFlashlightData p_flashlightData)
	{
		base.applyFlashlight (p_flashlightData);
		m_animator.Play("idle");
		// A level outside these four leaves the chance at its previous value, which is 0 on a
		// fresh instance, so no flames drop.
		if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_1){
			m_dropFlameChance = GameSettings.ATOMIC_FENIX_DROP_FIRE_CHANCE_LEVEL_1;
		}else if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_2){
			m_dropFlameChance = GameSettings.ATOMIC_FENIX_DROP_FIRE_CHANCE_LEVEL_2;
		}else if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_3){
			m_dropFlameChance = GameSettings.ATOMIC_FENIX_DROP_FIRE_CHANCE_LEVEL_3;
		}else if(m_upgradeLevel == (int)GameDataEditor.PowerupLevel.ItemLevel_4){
			m_dropFlameChance = GameSettings.ATOMIC_FENIX_DROP_FIRE_CHANCE_LEVEL_4;
		}
	}

	public override void applyFlashlightForPreview (GameDataEditor.GDEFlashlightData p_flashlightData, int p_upgradeLevel, SpriteAnimation p_playerAnimator)
	{
		base.applyFlashlightForPreview (p_flashlightData, p_upgradeLevel, p_playerAnimator);
		m_animator.Play("idle");
	}

	public override void OnDidDamage(HitBox p_hitBox){
		base.OnDidDamage(p_hitBox);
		// Random.Range(0,100) returns 0–99, so a chance of 15 passes 15 values out of 100.
		int randomPercentage = Random.Range(0, 100);
		// A chance of 0 never passes, and a chance of 100 or more passes every roll.
		if(randomPercentage < m_dropFlameChance){
			FlambeauFlame flame = m_gameController.currentRoom.spawnProjectile<FlambeauFlame>(m_mollisFire.gameObject, true);
			// The flame starts at the struck entity's sprite rather than at the player, and is
			// launched along Vector2.down with the player's facing direction passed in.
			flame.position = p_hitBox.entity.spriteRenderer.transform.position;
			flame.shoot(0.5f, Vector2.down, m_player.facingDirection);
		}
	}
}
