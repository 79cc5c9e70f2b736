/*
 * An enemy that walks in from beyond the side limits, patrols horizontally, and casts at the floor
 * tile near the player when lined up with them. initialize starts the spawn walk, and applyMeta
 * may confine patrolling to one half of the room. Each active frame runs either the spawn walk or
 * the patrol. The patrol also handles turning, the cast cooldown and starting a cast. While
 * casting, the body stands still and keyframe callbacks show a tell, fire a ToxomancerSkull bound
 * to the blinking floor segment, and end the cast. OnDeath stops that blink.
 */
using UnityEngine;

public class Toxomancer : EnemyEntity {

	public float m_speed;
	public float m_shootSpeed;
	public float m_delayBetweenCasting;
	public Transform m_attackDownSpawnPoint;
	public Transform m_attackUpSpawnPoint;
	public Projectile m_projectilePrefab;
	public SpriteAnimation m_tell;
	public Transform m_tellPositionUp;
	public Transform m_tellPositionDown;

	private bool m_isTurning;
	private bool m_isSpawning;
	private bool m_isCasting;
	private float m_castingTimer;
	/// <summary>
	/// Any non-empty meta turns this on, and m_side records which half of the room from the sign of
	/// x.
	/// </summary>
	private bool m_staysToOneSide;
	private Vector2 m_lastDirection;
	/// <summary>
	/// Set to 1.8 by initialize. Patrols turn back at ±1.8, and casting happens only strictly
	/// inside that range.
	/// </summary>
	private float m_sideLimit;
	private float m_side;
	private FloorSegmentEntity m_lingeringFloorSegment;

	public override void initialize ()
	{
		base.initialize ();
		m_sideLimit = 1.8f;
		m_isSpawning = true;
		m_isTurning = false;
		m_isCasting = false;
		// Mathf.Sign returns 1 for x = 0, so a centered enemy counts as being on the right.
		m_side = Mathf.Sign(position.x);
		Utils.setActive(m_tell, false);
		m_animator.Play("idle");
	}

	public override void applyMeta (string p_meta)
	{
		base.applyMeta (p_meta);
		if(!string.IsNullOrEmpty(m_meta)){
			m_staysToOneSide = true;
			m_side = Mathf.Sign(position.x);
		}else{
			m_staysToOneSide = false;
		}
	}

	public override void update (float p_deltaTime)
	{
		if(m_active){
			updateBehaviour(p_deltaTime);
		}
	}

	void updateBehaviour(float p_deltaTime){
		if(m_isSpawning){
			updateSpawn(p_deltaTime);
		}else if(m_isCasting){
			updateMagicCast(p_deltaTime);
		}else{
			updateMove(p_deltaTime);
		}
	}

	void updateSpawn(float p_deltaTime){
		// The enemy walks inward until it is within ±1.8, facing its walking direction. It then
		// patrols toward the center, which means left when x is positive.
		if(position.x > m_sideLimit){
			transform.Translate(Vector2.left * m_speed * p_deltaTime);
			m_renderer.transform.localScale = new Vector2(1, 1);
		}else if(position.x < -m_sideLimit){
			transform.Translate(Vector2.right * m_speed * p_deltaTime);
			m_renderer.transform.localScale = new Vector2(-1, 1);
		}else{
			if(position.x > 0f){
				m_lastDirection = Vector2.left;
			}else{
				m_lastDirection = Vector2.right;
			}
			m_isSpawning = false;
		}
	}

	void updateMove(float p_deltaTime){
		Vector2 direction = m_lastDirection;
		//move cyclically in the map
		if(m_staysToOneSide){
			if(m_side > 0f){
				if(position.x <= 0.5f){
					direction = Vector2.right;
				}else if(position.x >= m_sideLimit){
					direction = Vector2.left;
				}
			}else{
				if(position.x >= -0.5f){
					direction = Vector2.left;
				}else if(position.x <= -m_sideLimit){
					direction = Vector2.right;
				}
			}
		}else{
			if(position.x <= -m_sideLimit){
				direction = Vector2.right;
			}
			else if(position.x >= m_sideLimit){
				direction = Vector2.left;
			}
		}
		//move
		transform.Translate(direction * m_speed * p_deltaTime);

		//animation
		if(direction != Vector2.zero && m_lastDirection != direction && !m_isTurning){
			m_isTurning = true;

			m_animator.PlayWithCallBack("turn", ()=>{
				m_isTurning = false;
				if(direction.x > 0f){
					m_renderer.transform.localScale = new Vector2(-1, 1);
				}else{
					m_renderer.transform.localScale = new Vector2(1, 1);
				}
				m_animator.Play("idle");
			});
		}

		//cast spells with delay
		if(m_castingTimer > 0f && !m_isCasting){
			m_castingTimer -= p_deltaTime;
		}

		if(!m_isTurning && m_castingTimer <= 0f){
			if(position.x < m_sideLimit){
				if(position.x > -m_sideLimit){
					float playerXDistance = Mathf.Abs(m_player.position.x - position.x);
					// A cast needs the player within 0.1 units horizontally.
					if(playerXDistance < 0.1f){
						m_isCasting = true;
						m_castingTimer = m_delayBetweenCasting;

						// Below y = 0 the spell goes up; otherwise it goes down.
						bool attackUp = position.y < 0f;
						string animation = attackUp ? "attack-up" : "attack";
						Vector2 spawnPoint = attackUp ? m_attackUpSpawnPoint.position : m_attackDownSpawnPoint.position;
						LayerMask tileMask = m_gameController.currentRoom.m_tileLayer;
						Vector2 dir = attackUp ? Vector2.up : Vector2.down;
						Vector2 shootTarget = Vector2.zero;
						// A 1-unit ray from the spawn point's x, at the player's height, finds the
						// target tile. No hit, or a hit that is not a floor segment, cancels the
						// cast and leaves the cooldown reset.
						RaycastHit2D hit = Physics2D.Raycast(new Vector2(spawnPoint.x, m_player.position.y), dir, 1f, tileMask);
						if(hit.transform != null){
							m_lingeringFloorSegment = hit.transform.GetComponent<FloorSegmentEntity>();
							if(m_lingeringFloorSegment != null){
								m_lingeringFloorSegment.blink(ColorUtils.ToColor("#ffffff"), BlendModes.BlendMode.Overlay);
								// The target sits 2 PIXEL above the segment's position when
								// casting down, and 4 PIXEL below it when casting up.
								float yOffset = dir.y < 0 ? PIXEL * 2f : -PIXEL * 4f;
								shootTarget = new Vector2(spawnPoint.x, m_lingeringFloorSegment.position.y + yOffset);
							}else{
								m_isCasting = false;
								return;
							}
						}else{
							m_isCasting = false;
							return;
						}

						// Keyframe 16 shows the tell, 19 hides it and fires, and 27 ends the cast.
						// Until 27, updateBehaviour skips movement.
						m_animator.PlayWithOnKeyFrameEvent(animation, (int frame)=>{
							if(frame == 16){
								Utils.setActive(m_tell, true);
								m_tell.Play("tell");
								m_tell.transform.position = attackUp ? m_tellPositionUp.position : m_tellPositionDown.position;
							}
							if(frame == 19){
								Utils.setActive(m_tell, false);
								AudioController.Play("Phantom-Spell");
								ToxomancerSkull projectile = m_gameController.currentRoom.spawnProjectile<ToxomancerSkull>(m_projectilePrefab.gameObject, true);
								projectile.position = spawnPoint;
								projectile.setFloorTile(m_lingeringFloorSegment);
								projectile.shootToTarget(m_shootSpeed, shootTarget);
							}
							if(frame == 27){
								m_isCasting = false;
								m_animator.Play("idle");
							}
						});
					}
				}
			}
		}

		//idle animation

		if(direction != Vector2.zero){
			if(!m_isTurning && !m_isCasting){
				if(!m_animator.currentAnimationName.Equals("idle")){
					m_animator.Play("idle");
				}
			}
		}

		// Saved after the turn check so that the next frame compares against this direction.
		m_lastDirection = direction;
	}

	void updateMagicCast(float p_deltaTime){

	}

	public override void OnDeath (DamageInfo p_damageInfo, Entity p_entity)
	{
		// Only the most recently targeted segment is unblinked.
		if(m_lingeringFloorSegment){
			m_lingeringFloorSegment.stopBlink();
		}
		base.OnDeath (p_damageInfo, p_entity);
	}
}
