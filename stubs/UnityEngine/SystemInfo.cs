// Stand-in for Unity's UnityEngine.SystemInfo: a stable device id derived from this machine and user.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
