// The game server stand-in's side of the encryption stand-in (stubs/native/DaltalorEncryptionDll.c),
// the same library the client calls through beans/NetTools.cs.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GameServer
{
    internal static class Native
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct Result
        {
            public IntPtr data;
            public int size;
            public int code;
        }

        [DllImport("DaltalorEncryptionDll")]
        private static extern int se(byte[] data, int size, ref Result result, byte[] key);

        [DllImport("DaltalorEncryptionDll")]
        private static extern int sd(byte[] data, int size, ref Result result, byte[] key);

        [DllImport("DaltalorEncryptionDll")]
        private static extern void sf(ref Result result);

        public static byte[] Encrypt(byte[] data, string key) { return Call(se, data, key); }

        /// <summary>Null when the data was not sealed with this key.</summary>
        public static byte[] Decrypt(byte[] data, string key) { return Call(sd, data, key); }

        private delegate int Crypt(byte[] data, int size, ref Result result, byte[] key);

        private static byte[] Call(Crypt crypt, byte[] data, string key)
        {
            Result result = new Result();
            byte[] keyBytes = Encoding.ASCII.GetBytes(key + "\0");
            try
            {
                if (crypt(data, data.Length, ref result, keyBytes) == 0) return null;
                byte[] output = new byte[result.size];
                Marshal.Copy(result.data, output, 0, result.size);
                return output;
            }
            finally
            {
                sf(ref result);
            }
        }
    }
}
