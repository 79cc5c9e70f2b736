using System;

/// <summary>
/// Saved settings: music and sound are on for a new save.
/// </summary>
[Serializable]
public class SettingsData
{
    public bool musicEnabled;
    public bool soundEnabled;

    public SettingsData()
    {
        musicEnabled = true;
        soundEnabled = true;
    }
}
