// Stand-in for MaterialUI's MaterialUI.TabPage: marks one page of a TabView.
using UnityEngine;

namespace MaterialUI
{
	public class TabPage : MonoBehaviour
	{
	}
}
