using UnityEngine;

/// <summary>
/// Small helpers, called both as extension methods and as static methods.
/// </summary>
public static class Utils
{
	/// <summary>
	/// Loads the sprite at a Resources path, e.g. a flashlight's spritePath + "-icon".
	/// </summary>
	public static Sprite ToSprite(this string p_path)
	{
		return Resources.Load<Sprite>(p_path);
	}

	/// <summary>
	/// The component's transform as a RectTransform; null when it is not a UI object.
	/// </summary>
	public static RectTransform getRect(this Component p_component)
	{
		return p_component.transform as RectTransform;
	}

	public static RectTransform getRect(this GameObject p_gameObject)
	{
		return p_gameObject.transform as RectTransform;
	}

	/// <summary>
	/// Whether the component's own object is switched on (its parents are not checked).
	/// </summary>
	public static bool isActive(this Component p_component)
	{
		return p_component.gameObject.activeSelf;
	}

	public static void setActive(this Component p_component, bool p_active)
	{
		p_component.gameObject.SetActive(p_active);
	}
}
