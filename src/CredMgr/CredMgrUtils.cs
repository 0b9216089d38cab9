/*
 * Stores and reads back a secret per key as a generic credential in the Windows Credential
 * Manager, and scrambles the secret before it is written. WriteCred sends the secret through
 * ManglePassword, builds an unmanaged NativeCredential and calls CredWrite. ReadCred calls
 * CredRead and wraps the returned pointer in CriticalCredentialHandle so that CredFree runs,
 * copies the blob out through GetCredential, and reverses the scrambling with DeManglePassword.
 * Both scrambling methods take their key bytes from the DllName field, so a stored secret can only
 * be read back while that field and both loops stay in step. DeleteCred removes a key, and
 * IsPasswordStrong is a separate regex check.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Microsoft.Win32.SafeHandles;

namespace CredMgr
{
    /// <summary>
    /// Holds only static helpers, and instances keep no state; the one shared field is the static
    /// key string that both scrambling methods read.
    /// </summary>
    internal class CredMgrUtils
    {
        #region P/Invoke API
        /// <summary>
        /// SetLastError = true lets Marshal.GetLastWin32Error report why a call failed; on success
        /// the out pointer refers to a buffer that must be released with CredFree.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredRead(string target, CRED_TYPE type, int reservedFlag, out IntPtr CredentialPtr);

        /// <summary>
        /// The struct passed here must already hold unmanaged UTF-16 strings, as
        /// GetNativeCredential builds them.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredWrite([In] ref NativeCredential userCredential, [In] UInt32 flags);

        /// <summary>
        /// Frees the buffers that CredRead returns; it is called only from
        /// CriticalCredentialHandle.ReleaseHandle.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CredFree", SetLastError = true)]
        private static extern bool CredFree([In] IntPtr cred);

        [DllImport("advapi32.dll", EntryPoint = "CredDeleteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredDelete(string target, CRED_TYPE type, int flags);

        
        #endregion

        /// <summary>
        /// The values match the Win32 CRED_TYPE_* constants, and every call in this class uses
        /// GENERIC.
        /// </summary>
        enum CRED_TYPE : int
        {
            GENERIC = 0x0001,
            DOMAIN_PASSWORD = 0x0002,
            DOMAIN_CERTIFICATE = 0x0003,
            DOMAIN_VISIBLE_PASSWORD = 0x0004,
            MAXIMUM = 0x0005
        }

        /// <summary>
        /// The values match the Win32 CRED_PERSIST_* constants, and writes here always use
        /// local-machine persistence.
        /// </summary>
        enum Persistance : int
        {
            CRED_PERSIST_SESSION = 0x01,
            CRED_PERSIST_LOCAL_MACHINE = 0x02,
            CRED_PERSIST_ENTERPRISE = 0x03
        }

        /// <summary>
        /// The field order and types must mirror the Win32 CREDENTIALW layout, because
        /// PtrToStructure and CredWrite read it field by field; strings are held as IntPtr to
        /// unmanaged UTF-16 buffers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NativeCredential
        {
            public UInt32 Flags;
            public CRED_TYPE Type;
            public IntPtr TargetName;
            public IntPtr Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public UInt32 CredentialBlobSize;
            public IntPtr CredentialBlob;
            public UInt32 Persist;
            public UInt32 AttributeCount;
            public IntPtr Attributes;
            public IntPtr TargetAlias;
            public IntPtr UserName;

            /// <summary>
            /// Turns the managed Credential into the unmanaged layout and makes a CoTaskMem copy of
            /// each string; type, persistence and user name are fixed here, and the matching fields
            /// of the input are ignored.
            /// </summary>
            internal static NativeCredential GetNativeCredential(Credential cred)
            {
                NativeCredential ncred = new NativeCredential();
                ncred.AttributeCount = 0;
                ncred.Attributes = IntPtr.Zero;
                ncred.Comment = Marshal.StringToCoTaskMemUni(cred.Comment);
                ncred.TargetAlias = Marshal.StringToCoTaskMemUni(cred.TargetAlias);
                ncred.Type = CRED_TYPE.GENERIC;
                ncred.Persist = (UInt32)Persistance.CRED_PERSIST_LOCAL_MACHINE;
                // The blob size is taken from the caller and not recomputed, so it must equal the
                // UTF-16 byte length of CredentialBlob; WriteCred supplies exactly that.
                ncred.CredentialBlobSize = (UInt32)cred.CredentialBlobSize;
                ncred.TargetName = Marshal.StringToCoTaskMemUni(cred.TargetName);
                ncred.CredentialBlob = Marshal.StringToCoTaskMemUni(cred.CredentialBlob);
                // The stored user name is always the current Windows user.
                ncred.UserName = Marshal.StringToCoTaskMemUni(Environment.UserName);
                return ncred;
            }
        }

        /// <summary>
        /// If you are reading this, check these links
        /// http://msdn.microsoft.com/msdnmag/issues/04/10/NETSecurity/default.aspx
        /// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dncapin/html/netws33.asp
        /// Credential.BLOB has another definition - But it is not used in source code
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct Credential
        {
            public UInt32 Flags;
            public CRED_TYPE Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public UInt32 CredentialBlobSize;
            public string CredentialBlob;
            public Persistance Persist;
            public UInt32 AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        #region PInvoke Handles

        /// <summary>
        /// Owns a pointer returned by CredRead, and disposing it calls CredFree; GetCredential must
        /// run before disposal because it reads straight from that buffer.
        /// </summary>
        private sealed class CriticalCredentialHandle : CriticalHandleZeroOrMinusOneIsInvalid
        {
            // Set the handle.
            internal CriticalCredentialHandle(IntPtr preexistingHandle)
            {
                SetHandle(preexistingHandle);
            }

            internal Credential GetCredential()
            {
                // This base class treats zero and -1 as invalid, so an empty pointer never reaches
                // PtrToStructure.
                if (!IsInvalid)
                {
                    // Get the Credential from the Handle
                    NativeCredential ncred = (NativeCredential)Marshal.PtrToStructure(
                            handle, typeof(NativeCredential));

                    Credential cred = new Credential();
                    cred.CredentialBlobSize = ncred.CredentialBlobSize;
                    // CredentialBlobSize counts bytes and the blob is UTF-16, so dividing by 2
                    // gives the number of characters; a 512-byte blob gives 256 characters.
                    cred.CredentialBlob = Marshal.PtrToStringUni(ncred.CredentialBlob,
                            (int)ncred.CredentialBlobSize / 2);
                    cred.UserName = Marshal.PtrToStringUni(ncred.UserName);
                    cred.TargetName = Marshal.PtrToStringUni(ncred.TargetName);
                    cred.TargetAlias = Marshal.PtrToStringUni(ncred.TargetAlias);
                    cred.Type = ncred.Type;
                    cred.Flags = ncred.Flags;
                    cred.Persist = (Persistance)ncred.Persist;
                    return cred;
                }
                else
                {
                    throw new InvalidOperationException("Invalid CriticalHandle!");
                }
            }

            // Perform any specific actions to release the handle in the ReleaseHandle method.

            protected override bool ReleaseHandle()
            {
                // After SetHandleAsInvalid, a second release returns false and does not free the
                // buffer again.
                if (!IsInvalid)
                {
                    CredFree(handle);
                    SetHandleAsInvalid();
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion
        /// <summary>
        /// Supplies the key material for ManglePassword and DeManglePassword. Only the first nine
        /// characters are used (index i % 9), and changing them makes every secret stored earlier
        /// unreadable.
        /// </summary>
        private static string DllName = "Cred32ReadW";
        /// <summary>
        /// Write CRED_TYPE_GENERIC credential 
        /// </summary>
        /// <param name="key"></param>
        /// <param name="inSecret"></param>
        /// <returns>
        /// Success = 0
        /// Error = throws with the Marshal.GetLastWin32Error() code
        /// </returns>
        public static int WriteCred(string key, string inSecret)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("Writecred blank name");

            if (inSecret == null)
                throw new ArgumentNullException("Writecred blank secret");

            // The secret is stored in scrambled Base64 form, so the byte limit below applies to
            // the Base64 text and not to the original secret.
            string newsecret = ManglePassword(inSecret);
            byte[] byteArray = System.Text.Encoding.Unicode.GetBytes(newsecret);
            // Base64 text is stored as UTF-16, so each character costs 2 bytes. A 192-byte UTF-8
            // secret becomes 256 characters, or 512 bytes, and passes; 193 bytes become 260
            // characters, or 520 bytes, and throw.
            if (byteArray.Length > 512)
            {
                throw new ArgumentOutOfRangeException(
                    "The password has exceeded 512 bytes credman storage.");
            }


            // Comment and alias are fixed strings, and TargetName is the key, so writing the same
            // key again replaces the earlier generic credential.
            NativeCredential ncred = NativeCredential.GetNativeCredential(
                new Credential
                {
                    Comment = "PelmeTro Secure Credentials Manager Store",
                    CredentialBlob = newsecret,
                    CredentialBlobSize = (uint)System.Text.Encoding.Unicode.GetBytes(newsecret).Length,
                    AttributeCount = 0U,
                    Attributes = System.IntPtr.Zero,
                    TargetAlias = "LorreVio-PelmeTro",
                    TargetName = key,
                    Type = CRED_TYPE.GENERIC,
                    Persist = Persistance.CRED_PERSIST_LOCAL_MACHINE
                }
            );

            if (CredWrite(ref ncred, 0))
            {
                return 0; // Success
            }
            else
            {
                // Read right after CredWrite, before any other interop call can overwrite the
                // thread's last-error value.
                int lasterror = Marshal.GetLastWin32Error(); // Error
                string lasterrorhex = string.Format("CredWrite failed with the error code {0}.", lasterror);
                
                throw new System.Exception(lasterrorhex);
            }
        }

        /// <summary>
        /// Return CredentialBlob for CRED_TYPE_GENERIC
        /// </summary>
        /// <param name="key">Key to read under</param>
        /// <returns>SecureString</returns>
        public static string ReadCred(string key)
        {
            if (String.IsNullOrEmpty(key))
                throw new ArgumentNullException("name");

            String secret = null;

            // Copied from MSDN since CriticalHandle (SafeHandle) must be called from within 
            // PrepareContrainedRegions
            // http://msdn.microsoft.com/library/en-us/dndotnet/html/errorhandlingdotnet.asp
            RuntimeHelpers.PrepareConstrainedRegions();

            // The empty try, with the work done in finally, keeps the read and the wrapping of the
            // handle from being cut off by an asynchronous thread abort, so the native buffer is
            // always wrapped before its release could be skipped.
            try
            {
            }
            finally
            {
                IntPtr nCredPtr = IntPtr.Zero;
                bool success = CredRead(
                    key, CRED_TYPE.GENERIC, 0, out nCredPtr);
                // Captured before the handle is created, so no later call can replace the CredRead
                // error code.
                int lasterror = Marshal.GetLastWin32Error();
                if (success)
                {
                    // Disposing frees the native buffer, but GetCredential has already copied the
                    // blob into a managed string, so secret stays valid afterwards.
                    using (CriticalCredentialHandle CredHandle = new CriticalCredentialHandle(nCredPtr))
                    {
                        Credential cred = CredHandle.GetCredential();
                        secret = cred.CredentialBlob;
                    }
                }
                else
                {
                    string mleh = string.Format("ReadCred failed with the error code {0}.", lasterror);
                    throw new System.Exception(mleh);
                }
            }

            // The stored blob is the Base64 text from ManglePassword; a blob under this key that
            // is not valid Base64 makes FromBase64String throw here.
            return DeManglePassword(secret);
        }

        /// <summary>
        /// CredDelete does not throw an exception if the credential was not found
        /// </summary>
        /// <param name="key"></param>
        internal static void DeleteCred(string key)
        {
            bool success = CredDelete(key, CRED_TYPE.GENERIC, 0);
            int lasterror = Marshal.GetLastWin32Error();
            // Only these two codes count as nothing to delete; every other failure throws with the
            // Win32 code in the message.
            if (!success && (lasterror != 1168) && (lasterror != 87))
            {
                // 0x80070490 Element not found.      
                // 0x80070057 The parameter is incorrect.        
                string mleh = string.Format("DeleteCred failed with the error code {0}.", lasterror);
                throw new System.Exception(mleh);
            }
        }

        /// <summary>
        /// Scrambles the secret with a chained XOR. Each UTF-8 byte is XORed with a key byte, the
        /// code of DllName[i % 9] plus i cut to 8 bits, and with the previous output byte, and the
        /// result is Base64-encoded.
        /// </summary>
        private static string ManglePassword(string cleartext)
        {
            TeaCrypto.XTea xtea1 = new TeaCrypto.XTea();
            string buffer = cleartext;
            xtea1.EncryptString(buffer, "Pelmetro1");

            // The cleartext is taken as UTF-8 bytes, giving one output byte per input byte.
            byte[] plain = System.Text.Encoding.UTF8.GetBytes(cleartext);
            byte[] cipher = new byte[plain.Length];

            int i = 0;
            // The first byte has no predecessor, so it is mixed with its key byte alone, and the
            // loop then chains from index 1.
            cipher[i] = (Byte)(plain[i] ^ (Byte)(DllName[i % 9] + i));

            for (i = 1; i < plain.Length; i++)
            {
                // With key bytes k0 and k1, c0 = p0 ^ k0 and c1 = p1 ^ k1 ^ c0. Index 9 reuses the
                // first character of DllName but adds 9 to it.
                cipher[i] = (Byte)(plain[i] ^ (Byte)(DllName[i % 9] + i) ^ cipher[i - 1]);
            }

            // Base64 lets arbitrary bytes be stored as a Unicode string blob, and its length is
            // what the 512-byte check in WriteCred measures.
            string b64cipher = System.Convert.ToBase64String(cipher);


            return b64cipher;
        }

        /// <summary>
        /// Reverses ManglePassword by Base64-decoding the blob and then XORing each byte with the
        /// same key byte and the previous byte of the cipher.
        /// </summary>
        private static string DeManglePassword(string B64Cipher)
        {

            TeaCrypto.XTea xtea1 = new TeaCrypto.XTea();

            byte[] cipher = System.Convert.FromBase64String(B64Cipher);
            byte[] bplain = new byte[cipher.Length];

            int i = 0;
            bplain[i] = (Byte)(cipher[i] ^ (Byte)(DllName[i % 9] + i));

            for (i = 1; i < cipher.Length; i++)
            {
                // Uses cipher[i - 1] and not bplain[i - 1], since c1 = p1 ^ k1 ^ c0 gives p1 = c1
                // ^ k1 ^ c0.
                bplain[i] = (Byte)(cipher[i] ^ (Byte)(DllName[i % 9] + i) ^ cipher[i - 1]);
            }

            string middle;
            // Decoded as UTF-8, matching the bytes ManglePassword encoded.
            middle = System.Text.Encoding.UTF8.GetString(bplain);

            string cleartext;
            cleartext = middle;
            return cleartext;
        }

        internal static bool IsPasswordStrong(string password){
            // The lookaheads must all hold from one start position: at least 15 non-newline
            // characters follow it, two or more of them digits and two or more non-word
            // characters. For example, "abcdefghijk12!@" has 15 characters, two digits and two
            // symbols and matches, while the same text without "@" has only 14 and fails.
            Regex regex = new Regex("(?=.{15,})(?=(.*\\d){2,})(?=(.*\\W){2,})");
            return regex.IsMatch(password);
}
    }
}
