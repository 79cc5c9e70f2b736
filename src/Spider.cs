/*
 * An enemy that clings to floors, ceilings or walls and keeps leaping between surfaces. applyMeta
 * picks the mode from the meta string, snaps the spider onto a surface via getTargetPosition, and
 * plays a spawn animation whose callback starts the jump timer. After a random delay,
 * calculateJump picks a direction and a target. Ordinary jumps wait for a jump-start animation
 * before moving, while drops move at once. update carries the body to the target. On arrival it
 * resets the timer, may place a tile effect, and sets rotation from the surface type that
 * getTargetPosition recorded.
 */
using UnityEngine;
using DG.Tweening;

public class Spider : EnemyEntity {

	public const float MIN_JUMP_DELAY = 0.8f;
	public const float MAX_JUMP_DELAY = 1.6f;
	public const float SPEED = 4f;
	public const float DROP_SPEED = 6f;

	public LayerMask m_solidLayer;
	public TileEffect m_tileEffect;

	/// <summary>
	/// Drawn between 0.8 and 1.6 seconds by setupJumpTimer on spawn and after every landing.
	/// </summary>
	private float m_jumpDelay;
	private float m_jumpTimer;

	private Vector2 m_targetJumpSpot;

	/// <summary>
	/// Mode flags come from meta, but calculateJump also rewrites m_ceilingJumper whenever a drop
	/// moves the spider between floor and ceiling.
	/// </summary>
	private bool m_ceilingJumper;
	private bool m_randomJumper;

	private bool m_spawned;
	private bool m_jumping;
	private bool m_moveToJumpSpot;
	private bool m_jumpingToWall;
	private bool m_jumpingToFloor;
	private bool m_dropping;

	private float m_totalJumpDistance;
	private float m_currentSpeed;

	/// <summary>
	/// Set on each jump: true for diagonal jumps and false for drops, so a drop never places a tile
	/// effect.
	/// </summary>
	private bool m_canPlaceTileEffect;

	private Vector2 m_jumpDir;

	public override void initialize ()
	{
		base.initialize ();
		m_spawned = false;
		m_jumping = false;
		m_moveToJumpSpot = false;
		// Damage stays off until the spawn callback enables it.
		m_damager.active = false;
		m_hitBox.active = true;
	}

	public override void applyMeta (string p_meta)
	{
		base.applyMeta (p_meta);
		//floor jumper as default
		if(string.IsNullOrEmpty(m_meta)){
			m_ceilingJumper = false;
			m_randomJumper = false;
		}else if(m_meta.Equals("ceilingJumper")){
			m_ceilingJumper = true;
			m_randomJumper = false;
		}else if(m_meta.Equals("randomJumper")){
			m_ceilingJumper = false;
			m_randomJumper = true;
		}
		//preparing for landing position
		if(m_ceilingJumper){
			// An unrecognized non-empty meta matches no branch above and keeps whatever flags were
			// already set.
			rotation = 180f;
			position = getTargetPosition(Vector2.up);
		}else if(m_randomJumper){
			// A spider with positive x clings to the right wall at 90 degrees. Zero or negative x
			// gives the left wall at 270 degrees.
			rotation = position.x > 0 ? 90: 270;
			Vector2 dir = position.x > 0 ? Vector2.right : Vector2.left;
			position = getTargetPosition(dir);
		}else{
			rotation = 0f;
			position = getTargetPosition(Vector2.down);
		}

		// No jumping can start until this callback sets m_spawned.
		m_animator.PlayWithCallBack("spawn", OnSpawn);
	}

	void OnSpawn(){
		m_spawned = true;
		m_animator.Play("idle");
		m_damager.active = true;
		setupJumpTimer();
	}

	public override void update (float p_deltaTime)
	{
		base.update (p_deltaTime);

		if(m_spawned && !m_jumping){
			m_jumpTimer += p_deltaTime;
			// For example, with a 1.2 s delay at 60 fps, about 72 frames pass before calculateJump
			// runs. m_jumping then stops the countdown until landing.
			if(m_jumpTimer >= m_jumpDelay){
				m_jumping = true;
				calculateJump();
			}
		}

		if(m_moveToJumpSpot){
			position = Vector2.MoveTowards(position, m_targetJumpSpot, m_currentSpeed * p_deltaTime);
			if(m_dropping){
				// During a drop the sprite slides toward local y 0.75 at half the body speed. Once
				// half the distance remains, the rotation for the new mode is restored.
				m_renderer.transform.localPosition = Vector2.MoveTowards(m_renderer.transform.localPosition, new Vector3(0, 0.75f, 0), m_currentSpeed * 0.5f * p_deltaTime);
				if(Vector2.Distance(position, m_targetJumpSpot) <= m_totalJumpDistance * 0.5f){
					m_dropping = false;
					if(m_ceilingJumper){
						rotation = 180f;
					}else{
						rotation = 0f;
					}
				}
			}else{
				// Otherwise the sprite eases back to its rest offset of y = 1.
				m_renderer.transform.localPosition = Vector2.MoveTowards(m_renderer.transform.localPosition, new Vector3(0, 1, 0), m_currentSpeed * 0.5f * p_deltaTime);
			}

			// Within 0.01 units the body snaps to the exact target. setupJumpTimer then clears
			// m_moveToJumpSpot and m_jumping.
			if(Vector2.Distance(position, m_targetJumpSpot) <= 0.01f){
				setupJumpTimer();
				m_renderer.transform.localPosition = new Vector3(0, 1f, 0);
				position = m_targetJumpSpot;
				if(m_tileEffect && m_canPlaceTileEffect){
					placeTileEffect();
				}
				m_animator.PlayWithCallBack("land", ()=>{
					m_animator.Play("idle");
				});
				// Uses the surface type recorded when this target was computed: 0 or 180 degrees
				// for floors, and 90 or 270 degrees for walls depending on the jump's x.
				if(m_jumpingToFloor){
					if(m_ceilingJumper){
						rotation = 180f;
					}else{
						rotation = 0f;
					}
				}else if(m_jumpingToWall){
					if(m_jumpDir.x > 0)
					{
						rotation = 90f;
					}else{
						rotation = 270f;
					}
				}
			}
		}
	}

	private void calculateJump(){
		if(m_ceilingJumper){
			//hacky
			m_dropping = getFloor() < 2;
			if(m_dropping){
				m_jumpDir = Vector2.down;
			}
			else if(position.x > 0)
			{
				 // The spider jumps away from its own side. For example, from positive x the
				 // jump's x is drawn from -1.5 to -0.5, heading left and down.
				 m_jumpDir = new Vector2(UnityEngine.Random.Range(-1.5f, -0.5f),-1);
			}else if(position.x < 0){
				m_jumpDir = new Vector2(UnityEngine.Random.Range(0.5f, 1.5f),-1);
			}else{
				// At exactly x = 0, Random.Range(0, 2) returns 0 or 1, picking left or right with
				// equal odds.
				m_jumpDir = new Vector2(UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1,-1);
			}
			// A drop turns the spider into a floor jumper. A diagonal jump keeps it on ceilings,
			// because the opposite-side lookup lands it on the underside of the floor it hits.
			m_ceilingJumper = !m_dropping;
			m_targetJumpSpot = getTargetPosition(m_jumpDir, m_ceilingJumper);
			m_totalJumpDistance = Vector2.Distance(position, m_targetJumpSpot);
			// Drops start moving at 6 units per second straight away. Jumps wait for jump-start to
			// finish, then move at 4 units per second through jump.
			if(m_dropping){
				m_canPlaceTileEffect = false;
				m_currentSpeed = DROP_SPEED;
				m_moveToJumpSpot = true;
			}else{
				m_canPlaceTileEffect = true;
				m_currentSpeed = SPEED;
				// Horizontal facing follows the jump direction here; floor spiders use the
				// opposite sign.
				scaleX = m_jumpDir.x > 0 ? 1 : -1;
				m_animator.PlayWithCallBack("jump-start", jump);
			}

		}else if(!m_randomJumper){
			//hacky
			m_dropping = getFloor() > 2;
			if(m_dropping){
				m_jumpDir = Vector2.up;
			}
			else if(position.x > 0)
			{
				m_jumpDir = new Vector2(UnityEngine.Random.Range(-1.2f, -0.8f),1);
			}else if(position.x < 0){
				m_jumpDir = new Vector2(UnityEngine.Random.Range(0.8f, 1.2f),1);
			}else{
				m_jumpDir = new Vector2(UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1,1);
			}
			// For a floor jumper, a drop is a straight jump up onto the underside of the floor
			// above, which makes it a ceiling jumper. A diagonal jump lands on that floor's top
			// instead.
			m_ceilingJumper = m_dropping;
			m_targetJumpSpot = getTargetPosition(m_jumpDir, !m_ceilingJumper);
			m_totalJumpDistance = Vector2.Distance(position, m_targetJumpSpot);
			if(m_dropping){
				m_canPlaceTileEffect = false;
				m_currentSpeed = DROP_SPEED;
				m_moveToJumpSpot = true;
			}else{
				m_canPlaceTileEffect = true;
				m_currentSpeed = SPEED;
				scaleX = m_jumpDir.x > 0 ? -1 : 1;
				m_animator.PlayWithCallBack("jump-start", jump);
			}
		}
	}

	protected virtual void placeTileEffect(){
		TileEffect tile = m_gameController.currentRoom.spawnEntity<TileEffect>(m_tileEffect, true);
		// The tile is placed one unit toward the surface the spider now clings to: above for
		// ceiling mode, below otherwise.
		Vector2 dir = m_ceilingJumper ? Vector2.up : Vector2.down;
		tile.position = position + dir;
		tile.place(dir);
	}

	private void jump(){
		// If the spider is inactive when jump-start finishes, it never starts moving.
		if(m_active){
			AudioController.Play("Spider-Jump");
			m_moveToJumpSpot = true;
			m_animator.Play("jump");
		}
	}

	private void setupJumpTimer(){
		m_jumping = false;
		m_moveToJumpSpot = false;
		// The float overload of Random.Range can return either bound.
		m_jumpDelay = UnityEngine.Random.Range(MIN_JUMP_DELAY, MAX_JUMP_DELAY);
		m_jumpTimer = 0f;
	}

	public override void OnDeath (DamageInfo p_damageInfo, Entity p_entity)
	{
		// Clearing these flags stops update from counting down or moving the body after death.
		m_jumping = false;
		m_moveToJumpSpot = false;
		m_spawned = false;
		base.OnDeath (p_damageInfo, p_entity);
	}

	private Vector2 getTargetPosition(Vector2 p_direction, bool p_oppositeSide = false){
		//if direction is to up, the result will be a floor. Jumping down will be a wall.
		//if direction is to down, the result will be a floor. Jumping up will be a wall.
		//if direction is to right, the result will be a wall and x as 0.5f
		//if direction is to left, the result will be a wall and x as 0.5f
		RaycastHit2D hit = Physics2D.Raycast(position + (p_direction * 0.5f * PIXEL), p_direction, Mathf.Infinity, m_solidLayer);
		float hitX = 0;
		float hitY = 0;
		m_jumpingToWall = false;
		m_jumpingToFloor = false;
		if(hit.transform){
			hitX = hit.point.x;
			hitY = hit.point.y;
			FloorSegmentEntity floor = hit.transform.GetComponent<FloorSegmentEntity>();
			WallEntity wall = hit.transform.GetComponent<WallEntity>();
			if(floor != null){
				//floor found, because raycast first hits floor
				//calculate Y
				if(p_direction.y > 0f){
					// Looking up at a floor, the near face is its bottom and the opposite side is
					// its top. Looking down, the two are swapped.
					hitY = p_oppositeSide ? floor.top : floor.bottom;
				}else if(p_direction.y < 0f){
					hitY = p_oppositeSide ? floor.bottom : floor.top;
				}
				//calculate X
				hitX = p_oppositeSide ? hitX + (0.5f * p_direction.x) : hitX;
				m_jumpingToFloor = true;
			}else if(wall != null){
				//calculate X
				if(p_direction.x > 0f){
					hitX = p_oppositeSide ? wall.left : wall.right;
				}else if(p_direction.x < 0f){
					hitX = p_oppositeSide ? wall.right : wall.left;
				}
				//calculate Y
				hitY = p_oppositeSide ? hitY + (wall.collider2D.size.y * p_direction.y) : hitY;
				m_jumpingToWall = true;
			}else{
				Debug.LogWarningFormat("Using fallback for spiders, see if floors/walls were setup in this room.");
			}
		}else{
			Debug.LogWarningFormat("Raycast didnt hit anything, exiting.");
		}
		// With no hit the result is (0, 0). A hit with neither component keeps the raw hit point.
		// x is always clamped to ±1.7, so a hit at 2.3 returns 1.7.
		return new Vector2(Mathf.Clamp(hitX, -1.7f, 1.7f),hitY);
	}
}
