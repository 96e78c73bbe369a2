// Stand-in for the licence library RegLibrary. It always refuses: no licence is ever registered (GetRegFlag is
// false and SetRegFlag changes nothing), InitReg fails for a dongle, as there is none, and succeeds for the
// volume-serial kind, and GetRegPassword gives a new random value on every call, so that no typed code matches.
// SerialNum is made from this machine's name.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace RegLibrary
{
    public enum eProductType { ZSWTTYH_Setup_Hide_SGDJYHX, ZSWTTYH_Setup_HEOPS_YHX_FX }

    public enum eEncryptType { EncryptType_StructVolumeSerialNumber, EncryptType_EncryptDog }

    public static class RegModule
    {
        public static string SerialNum
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)).Take(8).Select(b => b.ToString("X2")));
            }
        }

        /// <summary>0 when the licence kind can be checked on this machine.</summary>
        public static int InitReg(eProductType product, eEncryptType encryptType)
        {
            return encryptType == eEncryptType.EncryptType_EncryptDog ? 1 : 0;
        }

        public static bool GetRegFlag()
        {
            return false;
        }

        public static void SetRegFlag() { }

        public static string GetRegPassword(string serialNum)
        {
            return Guid.NewGuid().ToString("N").Substring(0, 16).ToUpper();
        }
    }
}
