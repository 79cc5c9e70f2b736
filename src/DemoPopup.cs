/// <summary>
/// Popup of the demo build; nothing opens it, so it has no behaviour of its own.
/// </summary>
public class DemoPopup : View
{
	public DemoPopup()
	{
	}
}
