/// <summary>
/// The cutscene that would close a finished run; nothing opens it, so it has no behaviour of its
/// own.
/// </summary>
public class EndingCutscene : View
{
	public EndingCutscene()
	{
	}
}
