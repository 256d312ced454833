/*
 * Static helpers around a native library and gzip data. The extern declarations map the native
 * entry points. ntKey passes a key pointer through, while ntEncrypt and ntDecrypt return the
 * native call's bool and leave the output in an AlgorithmResult passed by reference, which ntFree
 * hands back to the native side. UnZipArray decompresses gzip bytes with Ionic.Zlib into a new
 * array.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace beans
{
   public class NetTools
   {
      #region DaltalorEncryption
      //各プロパティが結果コードに対応する
      public enum AlgorithmResultCode
      {
         E_ALGO_RESULT_SUCCESS = 0,                   //成功
         E_ALGO_RESULT_OUT_OF_MEMORY,                 //暗号化・複合時にメモリ確保に失敗した
         E_ALGO_RESULT_ERROR,                         //暗号化時に暗号化エンジンのエラーが発生
         E_ALGO_RESULT_BROKEN,                        //復号化時にデータ整合性チェックエラー発生
         E_ALGO_RESULT_INVALID_VERSION,               //バージョン不正
         E_ALGO_RESULT_INVALID_ARGS,                  //引数不正
         E_ALGO_RESULT_NOTSET                         //未初期化
      }
      /**
      @struct	AlgorithmResult
      @brief	暗号化・複合戻り値構造体
      暗号化・複合処理後のデータへのポインタを保持するメンバを提供します。
      */
      public struct AlgorithmResult
      {
         /// <summary>
         /// m_data and m_size describe the output buffer and its length in bytes, and m_resultCode
         /// holds the native status code.
         /// </summary>
         public System.IntPtr m_data;
         public int m_size;
         public AlgorithmResultCode m_resultCode;

         /// <summary>
         /// Clears the struct to a zero pointer, size 0 and NOTSET, so a result that no native call
         /// has filled shows NOTSET.
         /// </summary>
         public void reset()
         {
            m_data = new System.IntPtr();
            m_size = 0;
            m_resultCode = AlgorithmResultCode.E_ALGO_RESULT_NOTSET;
         }
      };


      /// <summary>
      /// The library is located by name the first time one of these functions is called; if it
      /// cannot be loaded, that call throws DllNotFoundException.
      /// </summary>
      [DllImport("DaltalorEncryptionDll")]
      static extern unsafe bool sk(byte* key);

      [DllImport("DaltalorEncryptionDll")]
      static extern unsafe bool se(byte[] data, int dataSize, ref AlgorithmResult result, byte* securityKey);

      [DllImport("DaltalorEncryptionDll")]
      static extern unsafe bool sd(byte* data, int postDataSize, ref AlgorithmResult result, byte* securityKey);

      [DllImport("DaltalorEncryptionDll")]
      static extern void sf(ref AlgorithmResult result);

      [DllImport("DaltalorEncryptionDll")]
      static extern unsafe bool svs(byte* postData, int postSize);

      [DllImport("DaltalorEncryptionDll")]
      static extern unsafe bool svv(byte* postData, int postSize);
      #endregion DaltalorEncryption

      #region Public Method

      public static unsafe void ntKey(byte* key = default(byte*))
      {
         sk(key);
      }

      public static unsafe bool ntEncrypt(byte[] data, ref AlgorithmResult resultEncrypt, byte* key = default(byte*))
      {
         // The managed array is marshalled as a pointer, with data.Length as its size.
         if (se(data, data.Length, ref resultEncrypt, key) == true)
         {
            return true;
         }
         return false;
      }

      public static unsafe bool ntDecrypt(byte[] data, ref AlgorithmResult resultDecrypt, byte* key = default(byte*))
      {
         // Pins the array so the pointer stays valid during the native call; an empty array throws
         // IndexOutOfRangeException at &data[0].
         fixed (byte* ptr = &data[0])
         {
            if (sd(ptr, data.Length, ref resultDecrypt, key) == true)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Frees the memory that ntEncrypt or ntDecrypt handed out in result.
      /// </summary>
      public static void ntFree(ref AlgorithmResult result)
      {
         sf(ref result);
      }
      #endregion

      #region Private Method
      /// <summary>
      /// Copies in 1024-byte chunks until Read returns 0, e.g. 2500 bytes go in chunks of 1024,
      /// 1024 and 452, then dest is flushed.
      /// </summary>
      static void CopyStream(System.IO.Stream src, System.IO.Stream dest)
      {
         byte[] buffer = new byte[1024];
         int len = src.Read(buffer, 0, buffer.Length);
         while (0 < len)
         {
            dest.Write(buffer, 0, len);
            len = src.Read(buffer, 0, buffer.Length);
         }
         dest.Flush();
      }
      #endregion

      #region Public Method 2
      /// <summary>
      /// The input must be gzip data, and the result comes back through dst as a new array.
      /// </summary>
      public static void UnZipArray(byte[] data, ref byte[] dst)
      {
         // MemoryStreamクラスのインスタンスを作成し
         // GZipStreamよりそのデータを解凍している
         MemoryStream src = new MemoryStream(data);
         MemoryStream dest = new MemoryStream();

         Ionic.Zlib.GZipStream gz = new Ionic.Zlib.GZipStream(src, Ionic.Zlib.CompressionMode.Decompress);
         CopyStream(gz, dest);
         // クローズ
         gz.Close();
        
         dst = dest.ToArray();
      }
      #endregion

   }

 
}
