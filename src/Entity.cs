using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of everything that lives in a room: position and facing, sprite and shadow, health with its
/// damage and death hooks, and the entity controller's update. initialize runs on every spawn (pooled
/// objects are reused), so it resets the entity; destroy marks it killed so the entity controller
/// despawns it.
/// </summary>
public class Entity : MonoBehaviour
{
	/// <summary>
	/// One sprite pixel in world units (16 pixels per unit).
	/// </summary>
	public const float PIXEL = 0.0625f;
	public const float FADE_DURATION = 0.5f;
	public const string SHADOW_COLOR = "#04001e";

	public bool m_active;
	[HideInInspector]
	public bool m_killed;

	[SerializeField] protected SpriteRenderer m_renderer;
	[SerializeField] protected SpriteAnimation m_animator;
	[SerializeField] protected Health m_health;
	[SerializeField] protected Damager m_damager;
	[SerializeField] protected HitBox m_hitBox;
	[SerializeField] protected float m_shadowAlpha = 0.5f;

	protected Transform m_shadow;
	protected SpriteRenderer m_shadowRenderer;
	protected int m_shadowPixelOffset = 1;
	protected int m_shadowSortingOffset = 1;

	protected GameController m_gameController;
	protected DataController m_dataController;
	protected EffectsController m_effectsController;
	protected EntityController m_entityController;
	protected StateController m_stateController;
	protected GameHud m_gameHud;
	protected Player m_player;

	protected DamageInfo m_lastDamage;
	private float m_rotation;
	private Tweener m_fadeTween;

	public Vector2 position
	{
		get { return transform.position; }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}

	public float scaleX
	{
		get { return transform.localScale.x; }
		set
		{
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3(value, scale.y, scale.z);
		}
	}

	/// <summary>
	/// Rotation about the view axis in degrees, e.g. 180 for an entity clinging to a ceiling. Only
	/// the drawing uses it.
	/// </summary>
	public float rotation
	{
		get { return m_rotation; }
		set { m_rotation = value; }
	}

	public int sortingOrder
	{
		get { return m_renderer.sortingOrder; }
		set { m_renderer.sortingOrder = value; }
	}

	public string sortingLayer
	{
		get { return m_renderer.sortingLayerName; }
		set { m_renderer.sortingLayerName = value; }
	}

	public SpriteRenderer spriteRenderer { get { return m_renderer; } }
	public SpriteAnimation animator { get { return m_animator; } }
	public Health health { get { return m_health; } }
	public Damager damager { get { return m_damager; } }
	public bool killed { get { return m_killed; } }
	public DamageInfo lastDamage { get { return m_lastDamage; } }
	public GameHud gameHud { get { return m_gameHud; } }

	public virtual void initialize()
	{
		ApplicationController appController = Singleton<ApplicationController>.Instance;
		m_gameController = appController.getController<GameController>();
		m_dataController = appController.getController<DataController>();
		m_effectsController = appController.getController<EffectsController>();
		m_entityController = appController.getController<EntityController>();
		m_stateController = appController.getController<StateController>();
		m_gameHud = appController.getController<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD);
		m_player = m_gameController.player;

		m_active = true;
		m_killed = false;
		m_lastDamage = null;

		// A pooled entity may come back faded out, so its sprite is made opaque again.
		if (m_fadeTween != null && m_fadeTween.IsActive())
		{
			m_fadeTween.Kill();
		}
		if (m_renderer)
		{
			Color color = m_renderer.color;
			color.a = 1f;
			m_renderer.color = color;
		}
		if (m_shadowRenderer)
		{
			Color shadowColor = m_shadowRenderer.color;
			shadowColor.a = m_shadowAlpha;
			m_shadowRenderer.color = shadowColor;
		}

		if (m_health)
		{
			m_health.initialize(this);
			// Removed first so repeated initialize calls never subscribe twice.
			m_health.OnDamaged -= OnDamaged;
			m_health.OnDeath -= OnDeath;
			m_health.OnDamaged += OnDamaged;
			m_health.OnDeath += OnDeath;
		}
		if (m_damager)
		{
			m_damager.initialize(this);
		}
		if (m_hitBox)
		{
			m_hitBox.initialize(this);
			m_hitBox.active = true;
		}

		if (m_shadow == null)
		{
			createShadow();
		}

		if (m_entityController)
		{
			m_entityController.addEntity(this);
		}
	}

	/// <summary>
	/// Called by the entity controller with game time while the current state updates entities.
	/// </summary>
	public virtual void update(float p_deltaTime)
	{
	}

	/// <summary>
	/// The shadow copies the sprite each frame and sits m_shadowPixelOffset pixels right of and below
	/// it, m_shadowSortingOffset orders behind it.
	/// </summary>
	protected virtual void Update()
	{
		if (m_shadow == null || m_renderer == null)
		{
			return;
		}
		m_shadowRenderer.sprite = m_renderer.sprite;
		m_shadowRenderer.sortingLayerName = m_renderer.sortingLayerName;
		m_shadowRenderer.sortingOrder = m_renderer.sortingOrder - m_shadowSortingOffset;
		m_shadow.localPosition = new Vector3(m_shadowPixelOffset * PIXEL, -m_shadowPixelOffset * PIXEL, 0);
	}

	protected virtual void createShadow()
	{
		if (m_renderer == null)
		{
			return;
		}
		GameObject shadow = new GameObject("shadow", typeof(SpriteRenderer));
		m_shadow = shadow.transform;
		m_shadow.SetParent(m_renderer.transform, false);
		m_shadowRenderer = shadow.GetComponent<SpriteRenderer>();
		Color color = ColorUtils.ToColor(SHADOW_COLOR);
		color.a = m_shadowAlpha;
		m_shadowRenderer.color = color;
	}

	/// <summary>
	/// Index 0 to 3 of the current room's floor this entity stands on.
	/// </summary>
	public int getFloor()
	{
		return m_gameController.currentRoom.getCurrentFloor(position.y);
	}

	/// <summary>
	/// Hook for the damager of this entity landing a hit on a hit box.
	/// </summary>
	public virtual void OnDidDamage(HitBox p_hitBox)
	{
	}

	/// <summary>
	/// Dying or removed entities take no more damage.
	/// </summary>
	public virtual bool canBeDamaged(DamageInfo p_damageInfo, Entity p_entity)
	{
		return m_active;
	}

	public virtual void OnDamaged(DamageInfo p_damageInfo, Entity p_entity)
	{
		m_lastDamage = copyDamage(p_damageInfo);
	}

	/// <summary>
	/// Removes the entity without a killing blow, as the room's mass clears do, so lastDamage is
	/// cleared and nothing counts it as a kill.
	/// </summary>
	public virtual void OnDeath()
	{
		OnDeath(null, null);
	}

	/// <summary>
	/// Stops the entity, plays its death animation and fades it out; destroy runs once the fade ends.
	/// </summary>
	public virtual void OnDeath(DamageInfo p_damageInfo, Entity p_entity)
	{
		if (m_killed)
		{
			return;
		}
		m_lastDamage = copyDamage(p_damageInfo);
		if (m_animator)
		{
			m_animator.Play("death");
		}
		fadeOutAndDestroy();
	}

	public virtual void revive()
	{
		m_active = true;
		m_killed = false;
		if (m_health)
		{
			m_health.currentHealth = m_health.maxHealth;
		}
		if (m_hitBox)
		{
			m_hitBox.active = true;
		}
	}

	/// <summary>
	/// Deactivates at once (hits and damage stop), fades sprite and shadow out, then destroys.
	/// </summary>
	public void fadeOutAndDestroy()
	{
		deactivate();
		if (m_renderer == null)
		{
			destroy();
			return;
		}
		if (m_fadeTween != null && m_fadeTween.IsActive())
		{
			return;
		}
		if (m_shadowRenderer)
		{
			m_shadowRenderer.DOFade(0, FADE_DURATION);
		}
		m_fadeTween = m_renderer.DOFade(0, FADE_DURATION).OnComplete(destroy);
	}

	/// <summary>
	/// Marks the entity killed; the entity controller returns it to its pool (or destroys it) on its
	/// next update.
	/// </summary>
	public virtual void destroy()
	{
		deactivate();
		m_killed = true;
		if (m_entityController == null)
		{
			Destroy(gameObject);
		}
	}

	protected void deactivate()
	{
		m_active = false;
		if (m_damager)
		{
			m_damager.active = false;
		}
		if (m_hitBox)
		{
			m_hitBox.active = false;
		}
	}

	/// <summary>
	/// Damagers share one DamageInfo and rewrite it on every hit, so a copy is kept.
	/// </summary>
	protected static DamageInfo copyDamage(DamageInfo p_damageInfo)
	{
		if (p_damageInfo == null)
		{
			return null;
		}
		return new DamageInfo { id = p_damageInfo.id, amount = p_damageInfo.amount, type = p_damageInfo.type };
	}
}
