using UnityEngine;

/// <summary>
/// A projectile flying straight. Slashes and shockwaves pierce; other bullets end on their first
/// hit. A hit may split off another bullet and leaving the room at a wall may leave a tile effect
/// there, each with its percent chance.
/// </summary>
public class Bullet : Projectile
{
	public int m_percentChanceToSpawnBullet;
	public int m_percentChanceToSpawnTileEffect;
	public Bullet m_spawnedBulletPrefab;
	public TileEffect m_tileEffectPrefab;

	private float m_speed;
	private Vector2 m_direction;

	public override void initialize()
	{
		base.initialize();
		m_percentChanceToSpawnBullet = 0;
		m_percentChanceToSpawnTileEffect = 0;
	}

	/// <summary>
	/// p_faceDirection turns the sprite to the horizontal direction of flight; otherwise the scale
	/// set by the shooter stays.
	/// </summary>
	public void shootDefault(float p_speed, Vector2 p_direction, bool p_pierce, bool p_faceDirection = false)
	{
		m_speed = p_speed;
		m_direction = p_direction.normalized;
		m_velocity = m_direction * p_speed;
		m_pierce = p_pierce;
		if (p_faceDirection && p_direction.x != 0f)
		{
			scaleX = Mathf.Sign(p_direction.x);
		}
	}

	public override void OnDidDamage(HitBox p_hitBox)
	{
		if (rollPercent(m_percentChanceToSpawnBullet) && m_gameController.currentRoom)
		{
			Bullet bullet = m_gameController.currentRoom.spawnProjectile<Bullet>(m_spawnedBulletPrefab.gameObject, true);
			if (bullet)
			{
				bullet.position = p_hitBox.entity ? p_hitBox.entity.position : position;
				bullet.shootDefault(m_speed, m_direction, false, true);
			}
		}
		base.OnDidDamage(p_hitBox);
	}

	protected override void OnLeaveRoom()
	{
		// Only a sideways flight ends at a wall.
		if (m_direction.x != 0f && rollPercent(m_percentChanceToSpawnTileEffect) && m_gameController.currentRoom)
		{
			TileEffect tile = m_gameController.currentRoom.spawnEntity<TileEffect>(m_tileEffectPrefab, true);
			if (tile)
			{
				tile.position = new Vector2(Mathf.Clamp(position.x, Room.MIN_X, Room.MAX_X), position.y);
				tile.place(new Vector2(Mathf.Sign(m_direction.x), 0));
			}
		}
		base.OnLeaveRoom();
	}

	private static bool rollPercent(int p_percent)
	{
		return p_percent > 0 && Random.Range(0, 100) < p_percent;
	}
}
