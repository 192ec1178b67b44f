// Stand-in for UnityEngine.SystemInfo: this machine's description; the device id is stable per
// PlayerPrefs file (a hash of its path), so each PlayerPrefs file is one device.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(PlayerPrefs.FilePath))).ToLowerInvariant(); }
        }

        public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " " + Environment.MachineName; } }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }
}
