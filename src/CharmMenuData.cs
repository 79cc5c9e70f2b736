using System;

/// <summary>
/// Saved state of the charm menu; it keeps nothing yet.
/// </summary>
[Serializable]
public class CharmMenuData
{
}
