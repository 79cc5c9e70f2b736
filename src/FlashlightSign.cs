/// <summary>
/// The sign above the flashlight pages; the flashlight screen bobs it up and down.
/// </summary>
public class FlashlightSign : ViewComponent
{
}
