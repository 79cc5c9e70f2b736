// Stand-in for ClockStone Audio Toolkit's AudioObject: one playing sound or music track (nothing is heard).
public class AudioObject
{
	private readonly string m_audioID;

	internal AudioObject(string audioID)
	{
		m_audioID = audioID;
	}

	/// <summary>The ID of the audio item this object plays.</summary>
	public string audioID
	{
		get { return m_audioID; }
	}
}
