using UnityEngine;

/// <summary>
/// Shows the same sprite as another renderer, as an overlay of it (the Pulverizer's charge flash
/// over Molli). The copy is taken after every Update, so it follows that renderer's animation.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteCopier : MonoBehaviour
{
	public SpriteRenderer m_rendererToCopy;

	private SpriteRenderer m_spriteRenderer;

	public SpriteRenderer spriteRenderer
	{
		get
		{
			if (m_spriteRenderer == null)
			{
				m_spriteRenderer = GetComponent<SpriteRenderer>();
			}
			return m_spriteRenderer;
		}
	}

	void LateUpdate()
	{
		if (m_rendererToCopy)
		{
			spriteRenderer.sprite = m_rendererToCopy.sprite;
		}
	}
}
