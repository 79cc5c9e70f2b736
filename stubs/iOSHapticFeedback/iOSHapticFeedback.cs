// Stand-in for the iOS Haptic Feedback asset's iOSHapticFeedback: there is no device, so Trigger does nothing.
using UnityEngine;

public class iOSHapticFeedback : MonoBehaviour
{
	public enum iOSFeedbackType
	{
		ImpactLight,
		ImpactMedium,
		ImpactHeavy,
		Success
	}

	private static iOSHapticFeedback s_instance;

	/// <summary>The one haptics object, made on first use.</summary>
	public static iOSHapticFeedback Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<iOSHapticFeedback>();
			}
			if (s_instance == null)
			{
				s_instance = new GameObject("iOSHapticFeedback").AddComponent<iOSHapticFeedback>();
				DontDestroyOnLoad(s_instance.gameObject);
			}
			return s_instance;
		}
	}

	public void Trigger(iOSFeedbackType feedbackType)
	{
	}
}
