/*
 * Drives the game's screen feedback: shake and tremble go through the GameScreen controller,
 * haptics are scaled to shake force, three camera filter components are switched on and off by
 * enum key, one canvas carries flashes and fades, two images carry blend-mode overlays, and
 * black-circle transitions go to the transition controller. initialize must run before any effect
 * call, because it fetches GameScreen and builds the filter dictionary that the play, stop, get
 * and stop-all methods read. Hit stop pauses GameTime in a coroutine and then shakes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using BlendModes;
using DG.Tweening;

public class EffectsController : ZennoMexController 
{
	/// <summary>
	/// Scales every ScreenShake force before both the shake and the haptic thresholds, so
	/// multiplier 0.5 turns force 3 into 1.5 and gives a medium impact instead of a heavy one.
	/// </summary>
	public float screenShakeMultiplier;

	[Header("Screen Effects")]
	[Space(10)]
	public CameraFilterPack_Distortion_Wave_Horizontal heat;
	public CameraFilterPack_Pixel_Pixelisation pixelation;
	public CameraFilterPack_Blur_Focus blurFocus;

	public CanvasGroup flashCanvas;
	public Image flashImage;


	public CanvasGroup blendCanvas;
	public Image blendImage;

	public CanvasGroup blendCanvasUnderlay;
	public Image blendImageUnderlay;

	private GameScreen m_gameScreen;

	/// <summary>
	/// Filled once in initialize with exactly the three ScreenEffect keys.
	/// </summary>
	private Dictionary<ScreenEffect, MonoBehaviour> m_cameraFilterEffects;
	/// <summary>
	/// Keeps the last ScreenFlash tween so the next flash can cut it off.
	/// </summary>
	private Tweener m_flashTween;

	/// <summary>
	/// PlayScreenEffect reads point, and only for BLUR_FOCUS.
	/// </summary>
	public class ScreenEffectParams
	{
		public float amount;
		public Vector2 point;
	}

	public enum ScreenEffect
	{
		HEAT,
		BLUR_FOCUS,
		PIXELATION
	}

	/// <summary>
	/// Events hook
	/// </summary>
	public override void initialize()
	{
		base.initialize ();

		m_gameScreen = m_controller.getController<GameScreen> ();

		m_cameraFilterEffects = new Dictionary<ScreenEffect, MonoBehaviour> ();
		m_cameraFilterEffects.Add (ScreenEffect.HEAT, heat);
		m_cameraFilterEffects.Add (ScreenEffect.BLUR_FOCUS, blurFocus);
		m_cameraFilterEffects.Add (ScreenEffect.PIXELATION, pixelation);

		// Hides the flash, disables every filter and clears both blend overlays, so play starts
		// with no effect visible.
		flashCanvas.alpha = 0f;
		StopAllScreenEffects ();
	}

	public void setRoom(Room p_room)
	{
		// Pair each setRoom with removeRoom on the same room so the handler is detached again.
		p_room.OnRoomDestroyedEntity += EntityDestroyedHandler;
	}
	
	public void removeRoom(Room p_room)
	{
		p_room.OnRoomDestroyedEntity -= EntityDestroyedHandler;
	}

	/// <summary>
	/// When any entity is destroyed.
	/// </summary>
	public void EntityDestroyedHandler(Entity p_entity)
	{
	}


	/// <summary>
	/// Makes the screen tremble.
	/// </summary> 
	public void ScreenTremble(int p_maxPixelDisplacement, float p_timeUntilDecay)
	{
		m_gameScreen.tremble (p_maxPixelDisplacement, p_timeUntilDecay);
	}

	public void ScreenShake(float p_force)
	{
		p_force *= screenShakeMultiplier;
		m_gameScreen.shake (p_force);

		// Thresholds apply to the scaled force: 2 or more is heavy, 1 or more medium, 0.5 or more
		// light, and below 0.5 there is no haptic; force 0.8 with multiplier 1.5 gives 1.2, so
		// medium.
		if (p_force >= 2) iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
		else if (p_force >= 1) iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
		else if (p_force >= 0.5f) iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactLight);

	}

	public void ButtonDown () {
			iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.Success);
	}

	#region camera_filter_pack
	/// <summary>
	/// Execute a certain CamjeraFiltterPack event.
	/// </summary>
	/// <param name="p_effect">Effect.</param>
	/// <param name="p_param">P parameter.</param>
	public void PlayScreenEffect(ScreenEffect p_effect, ScreenEffectParams param = null)
	{
		if (m_cameraFilterEffects.ContainsKey (p_effect)) {
			m_cameraFilterEffects [p_effect].enabled = true;
		}
		if (param != null)
		{
			switch (p_effect)
			{
			case ScreenEffect.BLUR_FOCUS:
				// The as cast gives back the blur component; its focus centre takes the point from
				// the params.
				CameraFilterPack_Blur_Focus blur = m_cameraFilterEffects[p_effect] as CameraFilterPack_Blur_Focus;
				blur.CenterX = param.point.x;
				blur.CenterY = param.point.y;
				break;

			default:
				break;
			}
		}
	}

	/// <summary>
	/// Stop a certain CamjeraFiltterPack event.
	/// </summary>
	/// <param name="p_effect">Effect.</param>
	public void StopScreenEffect(ScreenEffect p_effect)
	{
		if (m_cameraFilterEffects.ContainsKey (p_effect)) {
			m_cameraFilterEffects [p_effect].enabled = false;
		}
	}

	public T GetScreenEffect<T>(ScreenEffect p_effect)where T : MonoBehaviour 
	{
		if (m_cameraFilterEffects.ContainsKey (p_effect)) {
			return m_cameraFilterEffects [p_effect] as T;
		}

		return null;
	}
	#endregion

	#region flash_effects
	/// <summary>
	/// Flashes the screen, uses a tween.
	/// </summary>
	/// <param name="color">The color of the flash.</param>
	public void ScreenFlash(int times = 3, Color color = default (Color))
	{
		// Kill(true) completes the running flash before killing it, so two flashes never fight
		// over the canvas alpha.
		if (m_flashTween != null && m_flashTween.IsActive()) {
			m_flashTween.Kill (true);
		}

		// default(Color) is transparent black, so a caller that passes it, or nothing, gets a
		// white flash.
		if (color == default(Color)) {
			color = Color.white;
		}
		flashCanvas.alpha = 1.0f;
		flashImage.color = color;
		// Fades alpha from 1 to 0 over 0.2 seconds, and Restart jumps back to 1 on each loop; the
		// default times = 3 gives three blinks lasting 0.6 seconds.
		m_flashTween = flashCanvas.DOFade (0.0f, 0.2f).SetLoops (times, LoopType.Restart);
	}

	/// <summary>
	/// Changes where the shared flash and fade canvas draws; ResetScreenFadeSorting restores layer
	/// "UI", order 0.
	/// </summary>
	public void SetScreenFadeSorting(string p_sortingLayer, int p_sortingOrder)
	{
		flashCanvas.GetComponent<Canvas> ().sortingLayerName = p_sortingLayer;
		flashCanvas.GetComponent<Canvas> ().sortingOrder = p_sortingOrder;
	}

	public void ResetScreenFadeSorting()
	{
		SetScreenFadeSorting ("UI", 0);
	}

	public void ScreenFade(Color color, float alpha = 1.0f, float duration = 1.0f)
	{
		flashImage.color = color;
		// Fades from the current alpha; this tween is not kept in m_flashTween, so ScreenFlash
		// does not cut it off.
		flashCanvas.DOFade (alpha, duration);
	}

	public void ScreenFlashInstantUnderlay(Color color)
	{
		
		// Shows the underlay at once with Normal blending, with no tween.
		blendCanvasUnderlay.alpha = 1f;
		blendImageUnderlay.color = color;
		BlendModeEffect blendMode = blendImageUnderlay.GetComponent<BlendModeEffect> ();
		blendMode.BlendMode = BlendMode.Normal;
	}

	public void ScreenFlashInstant(Color color)
	{
		flashImage.color = color;
		flashCanvas.alpha = 1f;
	}
	
	/// <summary>
	/// Stops the screen flash.
	/// </summary>
	public void StopScreenFlash()
	{
		flashCanvas.alpha = 0.0f;
	}

	public void StopAllScreenEffects()
	{
		// Each filter is disabled; the main blend image is hidden by a clear colour while the
		// underlay is hidden by its canvas alpha, matching how each one fades in.
		foreach (KeyValuePair<ScreenEffect, MonoBehaviour> effect in m_cameraFilterEffects) {
			effect.Value.enabled = false;
		}
		RemoveBlendMode ();
		RemoveBlendModeFadeUnderlay ();
	}

	#endregion

	#region screen_effects
	/// <summary>
	/// Animates a transition by making it a black screen
	/// </summary>
	public void CloseBlackCircle(Vector2 p_point, float p_duration)
	{
		// Radius 0 closes the circle fully; CloseBlackCircleInRadius stops at the given radius.
		m_transitionController.animateClose (p_point, p_duration, 0f);
	}
	public void CloseBlackCircleInRadius(Vector2 p_point, float p_duration, float p_radius)
	{
		m_transitionController.animateClose (p_point, p_duration, p_radius);
	}

	public void CloseBlackCircleNoReset(Vector2 p_point, float p_duration, Ease p_ease)
	{
		m_transitionController.animateCloseNoReset (p_point, p_duration, 0f, p_ease);
	}

	public void OpenBlackCircle(Vector2 p_point, float p_duration)
	{
		m_transitionController.animateOpen (p_point, p_duration);
	}

	public void EnableBlackOverlay()
	{
		m_transitionController.setupOverlay ();
	}

	public void DisableBlackOverlay()
	{
		m_transitionController.deactivateOverlay ();
	}
	#endregion

	#region blend_modes	
	/// <summary>
	/// Blend the screen using different modes
	/// </summary>
	/// <param name="p_blendMode"></param>
	public void BlendModeFade(Color color, BlendMode blendMode, float p_fadeFrom, float p_fadeTo, float p_duration)
	{
		// The passed colour's alpha is replaced by p_fadeFrom, then the image alpha tweens to
		// p_fadeTo; for example, from 0 to 0.6 over 1 second.
		color.a = p_fadeFrom;
		blendImage.color = color;
		BlendModeEffect blend = blendImage.GetComponent<BlendModeEffect> ();
		blend.BlendMode = blendMode;
		blendImage.DOFade (p_fadeTo, p_duration);
	}

	/// <summary>
	/// Remove the blend mode.
	/// </summary>
	public void RemoveBlendMode()
	{
		blendImage.color = Color.clear;
	}

	/// <summary>
	/// Blend the screen using different modes
	/// </summary>
	/// <param name="p_blendMode"></param>
	public void BlendModeFadeUnderlay(Color color, BlendMode blendMode, float p_fadeFrom, float p_fadeTo, float p_duration)
	{
		// Unlike BlendModeFade, this fades the canvas group, so the image colour keeps its own
		// alpha and the visible opacity is the product of the two.
		blendImageUnderlay.color = color;
		BlendModeEffect blend = blendImageUnderlay.GetComponent<BlendModeEffect> ();
		blend.BlendMode = blendMode;
		blendCanvasUnderlay.alpha = p_fadeFrom;
		blendCanvasUnderlay.DOFade (p_fadeTo, p_duration);
	}	/// <summary>
	/// Remove the blend mode of the underlay.
	/// </summary>
	public void RemoveBlendModeFadeUnderlay()
	{
		blendCanvasUnderlay.alpha = 0f;
	}
	#endregion

	/// <summary>
	/// Stop the gameplay, for a bit and shake the screen.
	/// </summary>
	public void HitStopWithScreenShake(float p_stopDuration, float p_shakeForce)
	{
		StartCoroutine (DoHitStopWithScreenShake(p_stopDuration, p_shakeForce));
	}
	
	private IEnumerator DoHitStopWithScreenShake(float p_stopDuration, float p_shakeForce)
	{
		// Time scale goes back to exactly 1, not to its earlier value, so when hit stops overlap
		// the first to finish resumes time for all of them.
		GameTime.timeScale = 0.0f;
		yield return new WaitForSeconds (p_stopDuration);
		GameTime.timeScale = 1.0f;
		ScreenShake (p_shakeForce);
	}
}
