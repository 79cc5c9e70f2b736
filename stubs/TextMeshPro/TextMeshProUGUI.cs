// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI: the UI (canvas) text component.
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
