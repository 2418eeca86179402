using UnityEngine;

namespace jalriNor.Unity
{
	public static class SysInfoManager
	{
		/// <summary>
		/// A device with at least 1 GB of memory and two cores counts as high end.
		/// </summary>
		public static bool IsSysLevelHigh {
			get { return SystemInfo.systemMemorySize >= 1024 && SystemInfo.processorCount >= 2; }
		}
	}
}
