using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the game's camera and moves it for screen shakes.
/// </summary>
public class GameScreen : Controller
{
	public Camera cam;

	private Coroutine m_shake;

	/// <summary>
	/// Jitters the camera by up to p_maxPixelDisplacement pixels, easing back to rest over
	/// p_timeUntilDecay seconds.
	/// </summary>
	public void tremble(int p_maxPixelDisplacement, float p_timeUntilDecay)
	{
		startShake(p_maxPixelDisplacement / m_viewController.pixelsPerUnit, p_timeUntilDecay);
	}

	/// <summary>
	/// A short shake whose strength is p_force world units.
	/// </summary>
	public void shake(float p_force)
	{
		startShake(p_force, 0.25f);
	}

	private void startShake(float p_amount, float p_duration)
	{
		if (m_shake != null)
		{
			StopCoroutine(m_shake);
			cam.transform.localPosition = Vector3.zero;
		}
		m_shake = StartCoroutine(shakeCamera(p_amount, p_duration));
	}

	private IEnumerator shakeCamera(float p_amount, float p_duration)
	{
		for (float time = 0f; time < p_duration; time += Time.deltaTime)
		{
			float amount = p_amount * (1f - time / p_duration);
			cam.transform.localPosition = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0f);
			yield return null;
		}
		cam.transform.localPosition = Vector3.zero;
		m_shake = null;
	}
}
