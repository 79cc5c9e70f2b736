// Stand-in for Easy Mobile's EasyMobile.Sharing: nothing is rendered or shared; it logs what it was asked to share.
using UnityEngine;

namespace EasyMobile
{
	public static class Sharing
	{
		/// <summary>No rendering here: a blank texture of the screen's size.</summary>
		public static Texture2D CaptureScreenshot()
		{
			return new Texture2D(Screen.width, Screen.height);
		}

		public static void ShareTexture2D(Texture2D tt, string filename, string message = "", string subject = "")
		{
			string size = tt == null ? "no image" : tt.width + "x" + tt.height;
			Debug.Log("[EasyMobile] Share " + filename + " (" + size + "): \"" + message + "\" subject: \"" + subject + "\"");
		}
	}
}
