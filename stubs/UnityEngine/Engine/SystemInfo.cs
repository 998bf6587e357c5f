// Stand-in for Unity's SystemInfo (UnityEngine), for running the game off-engine: answers from the machine it runs on.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string sDeviceId;

		// Stable for this machine and its data folder (each data folder is a device of its own): a hash of both, as hex.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (sDeviceId == null)
				{
					byte[] aHash = SHA1.HashData(Encoding.UTF8.GetBytes("device:" + Environment.MachineName + ":" + Application.persistentDataPath));
					sDeviceId = Convert.ToHexString(aHash).ToLowerInvariant();
				}
				return sDeviceId;
			}
		}

		// Megabytes of memory the process may use.
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024L * 1024L)); }
		}

		public static string deviceModel { get { return "Desktop stand-in device"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}
}
