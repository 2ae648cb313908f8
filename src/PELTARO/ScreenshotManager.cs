/*
 * Old screenshot API whose type and members are marked obsolete as errors, so any use fails to
 * compile and points callers to PELTAROSupply.Screenshot.
 */
using UnityEngine;

namespace PELTARO
{
	[System.Obsolete("use PELTAROSupply.Screenshot instead", true)]
	public class ScreenshotManager
	{
		public delegate void DelOnScreenshot(string path);

		[System.Obsolete("use PELTAROSupply.Screenshot instead", true)]
		public static event DelOnScreenshot EventOnScreenshot;

		[System.Obsolete("use PELTAROSupply.Screenshot instead", true)]
		public static void AddScreenshotListener(DelOnScreenshot callback)
		{

		}
	}
}
