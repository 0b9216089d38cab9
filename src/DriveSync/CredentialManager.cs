/*
 * Stores, reads and deletes generic secrets in the Windows Credential Manager through advapi32
 * calls. WriteCredential first turns the secret into a chained-XOR Base64 string with
 * EncryptSecret, then copies it into unmanaged memory through NativeCredential before calling
 * CredWrite. ReadCredential wraps the buffer that CredRead returns in a CredentialHandle, copies
 * the blob out through CredentialData, and lets the handle free the buffer with CredFree.
 * DecryptSecret then reverses the chaining. IsStrongPassword is a separate regex check that none
 * of the storage paths use.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32.SafeHandles;

namespace DriveSync
{
    internal class CredentialManager
    {
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "CredReadW", SetLastError = true)]
        private static extern bool CredRead(string target, CredentialManager.CredentialType type, int reservedFlag, out IntPtr credentialPtr);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "CredWriteW", SetLastError = true)]
        private static extern bool CredWrite([In] ref CredentialManager.NativeCredential userCredential, [In] uint flags);

        [DllImport("Advapi32.dll", EntryPoint = "CredFree", SetLastError = true)]
        private static extern bool CredFree([In] IntPtr credentialPtr);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "CredDeleteW", SetLastError = true)]
        private static extern bool CredDelete(string target, CredentialManager.CredentialType type, int flags);

        public CredentialManager() { }
        private static string ObfuscationKey = "Cred32ReadW";

        public static int WriteCredential(string name, string secret)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("Writecred blank name");
            }
            if (secret == null)
            {
                throw new ArgumentNullException("Writecred blank secret");
            }
            // The limit applies to the Base64 text as UTF-16, so 512 bytes is 256 Base64
            // characters, or at most 192 plaintext characters, since n bytes become 4*ceil(n/3)
            // characters.
            string a = EncryptSecret(secret);
            if (Encoding.Unicode.GetBytes(a).Length > 512)
            {
                throw new ArgumentOutOfRangeException("The password has exceeded 512 bytes credman storage.");
            }
            CredentialManager.NativeCredential h = CredentialManager.NativeCredential.FromCredentialData(new CredentialManager.CredentialData
            {
                TargetName = name,
                CredentialBlob = a,
                CredentialBlobSize = (uint)Encoding.Unicode.GetBytes(a).Length,
                AttributeCount = 0U,
                Attributes = IntPtr.Zero,
                Comment = "PelmeTro Secure Credentials Manager Store",
                TargetAlias = "LorreVio-PelmeTro",
                Type = CredentialManager.CredentialType.Generic,
                Persist = CredentialManager.CredentialPersistence.LocalMachine
            });
            CredentialManager.NativeCredential c = h;
            // CredWrite takes the struct by ref, so the local copy c is what is marshaled.
            bool flag = CredentialManager.CredWrite(ref c, 0U);
            // This must be read immediately after the P/Invoke, before any other call can
            // overwrite the last error.
            int lastWin32Error = Marshal.GetLastWin32Error();
            int result;

            // On success the method returns 0. On failure it throws instead, so callers never see
            // a nonzero result.
            if (flag)
            {
                result = 0;
            }
            else
            {
                throw new Exception(string.Format("CredWrite failed with the error code {0}.", lastWin32Error));
            }
            return result;
        }

        public static string ReadCredential(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            string text = null;
            // The empty try with all the work in finally is the constrained-execution pattern. It
            // keeps the read and the handle wrapping from being interrupted between getting the
            // pointer and owning it, so CredFree still runs.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                IntPtr c;
                bool flag = CredentialManager.CredRead(name, CredentialManager.CredentialType.Generic, 0, out c);
                int lastWin32Error = Marshal.GetLastWin32Error();
                if (!flag)
                {
                    throw new Exception(string.Format("ReadCred failed with the error code {0}.", lastWin32Error));
                }
                // Disposing the handle calls ReleaseHandle, which frees the CredRead buffer. The
                // blob is copied into a managed string before that happens.
                using (CredentialManager.CredentialHandle d = new CredentialManager.CredentialHandle(c))
                {
                    text = d.ToCredentialData().CredentialBlob;
                }
            }
            // The stored text is the Base64 output of EncryptSecret, so it is decoded and
            // un-chained here before being returned.
            return DecryptSecret(text);
        }

        internal static void DeleteCredential(string name)
        {
            bool flag = CredentialManager.CredDelete(name, CredentialManager.CredentialType.Generic, 0);
            int lastWin32Error = Marshal.GetLastWin32Error();
            // Don't throw Exception if the credential doesn't exist yet so we can create a new one!
            if (!flag && lastWin32Error != 87 && lastWin32Error != 1168)
            {
                throw new Exception(string.Format("DeleteCred failed with the error code {0}.", lastWin32Error));
            }
        }

        /// <summary>
        /// Each output byte is the input character cast to a byte, XORed with a mask, and for every
        /// byte after the first also XORed with the previous output byte. The mask is key[i % 9] +
        /// i truncated to a byte. For example, at i = 10 the mask is key[1] + 10.
        /// </summary>
        private static string EncryptSecret(string plainText)
        {
            SeedMixer seedMixer = new SeedMixer();
            string text = plainText;
            string text2 = seedMixer.MixSeed(text, "Pelmetro1");

            int length = plainText.Length;
            byte[] array = new byte[length];
            int i = 0;
            if (length > 0)
            {
                array[0] = (byte)((int)plainText[i] ^ (int)((byte)(ObfuscationKey[i % 9] + i)));
            }
            i = 1;
            while (i < length)
            {
                // Chaining on the previous output byte means the same character gives different
                // bytes at different positions.
                array[i] = (byte)((int)plainText[i] ^ (int)((byte)(ObfuscationKey[i % 9] + i)) ^ (int)array[i - 1]);
                i++;
            }
            return Convert.ToBase64String(array);
        }

        /// <summary>
        /// This reverses EncryptSecret by XORing each byte with the same position mask and with the
        /// previous ciphertext byte. Both of those are known from the input, so each byte decodes
        /// without depending on earlier results. An empty string gives an empty result.
        /// </summary>
        private static string DecryptSecret(string cipherText)
        {
            new SeedMixer();
            byte[] array = Convert.FromBase64String(cipherText);
            byte[] array2 = new byte[array.Length];
            int i = 0;
            if (array.Length > 0)
            {
                array2[0] = (byte)((int)array[i] ^ (int)((byte)(ObfuscationKey[i % 9] + i)));
            }
            for (i = 1; i < array.Length; i++)
            {
                array2[i] = (byte)((int)array[i] ^ (int)((byte)(ObfuscationKey[i % 9] + i)) ^ (int)array[i - 1]);
            }
            return Encoding.UTF8.GetString(array2);
        }

        /// <summary>
        /// Each lookahead runs from the first match position, so together they require at least 15
        /// characters, at least two digits and at least two non-word characters. For example,
        /// "abcdefghijklm1!2@" has 17 characters, two digits and two symbols, so it returns true.
        /// </summary>
        internal static bool IsStrongPassword(string password)
        {
            Regex regex = new Regex("(?=.{15,})(?=(.*\\d){2,})(?=(.*\\W){2,})");
            return regex.IsMatch(password);
        }

        /// <summary>
        /// Sequential layout with Unicode strings lets this struct be passed straight to CredWriteW
        /// or read from the CredRead pointer. The field order has to stay as it is for that to
        /// work.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NativeCredential
        {
            /// <summary>
            /// Every string is copied into COM task memory as UTF-16, so the pointers stay valid
            /// for the CredWrite call. Type and Persist are fixed here rather than taken from the
            /// input.
            /// </summary>
            internal static CredentialManager.NativeCredential FromCredentialData(CredentialManager.CredentialData credential)
            {
                return new CredentialManager.NativeCredential
                {
                    AttributeCount = 0U,
                    Attributes = IntPtr.Zero,
                    Comment = Marshal.StringToCoTaskMemUni(credential.Comment),
                    TargetAlias = Marshal.StringToCoTaskMemUni(credential.TargetAlias),
                    Type = CredentialManager.CredentialType.Generic,
                    Persist = 2U,
                    CredentialBlobSize = credential.CredentialBlobSize,
                    TargetName = Marshal.StringToCoTaskMemUni(credential.TargetName),
                    CredentialBlob = Marshal.StringToCoTaskMemUni(credential.CredentialBlob),
                    UserName = Marshal.StringToCoTaskMemUni(Environment.UserName)
                };
            }

            public uint Flags;

            public CredentialManager.CredentialType Type;

            public IntPtr TargetName;

            public IntPtr Comment;

            /// <summary>
            /// This is left at zero when writing. It is declared so the following fields line up
            /// with the native layout.
            /// </summary>
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;

            public uint CredentialBlobSize;

            public IntPtr CredentialBlob;

            public uint Persist;

            public uint AttributeCount;

            public IntPtr Attributes;

            public IntPtr TargetAlias;

            public IntPtr UserName;
        }

        /// <summary>
        /// This takes ownership of the pointer returned by CredRead. Zero and -1 count as invalid,
        /// which makes ToCredentialData throw.
        /// </summary>
        private sealed class CredentialHandle : CriticalHandleZeroOrMinusOneIsInvalid
        {
            internal CredentialHandle(IntPtr preexistingHandle)
            {
                base.SetHandle(preexistingHandle);
            }

            internal CredentialManager.CredentialData ToCredentialData()
            {
                if (!base.IsInvalid)
                {
                    CredentialManager.NativeCredential nativeCredential = (CredentialManager.NativeCredential)Marshal.PtrToStructure(base.handle, typeof(CredentialManager.NativeCredential));
                    return new CredentialManager.CredentialData
                    {
                        CredentialBlobSize = nativeCredential.CredentialBlobSize,
                        CredentialBlob = Marshal.PtrToStringUni(nativeCredential.CredentialBlob, (int)nativeCredential.CredentialBlobSize / 2),
                        UserName = Marshal.PtrToStringUni(nativeCredential.UserName),
                        TargetName = Marshal.PtrToStringUni(nativeCredential.TargetName),
                        TargetAlias = Marshal.PtrToStringUni(nativeCredential.TargetAlias),
                        Type = nativeCredential.Type,
                        Flags = nativeCredential.Flags,
                        Persist = (CredentialManager.CredentialPersistence)nativeCredential.Persist
                    };
                }
                throw new InvalidOperationException("Invalid CriticalHandle!");
            }

            protected override bool ReleaseHandle()
            {
                if (!base.IsInvalid)
                {
                    CredentialManager.CredFree(base.handle);
                    // Marking the handle invalid afterwards stops a second release from calling
                    // CredFree on the same pointer.
                    base.SetHandleAsInvalid();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// These numbers match the Win32 persistence values and are cast directly from the native
        /// Persist field.
        /// </summary>
        private enum CredentialPersistence
        {
            Session = 1,
            LocalMachine = 2,
            Enterprise = 3
        }

        /// <summary>
        /// This is the managed mirror of NativeCredential with strings in place of pointers, used
        /// only to move data into and out of the native struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CredentialData
        {
            public uint Flags;

            public CredentialManager.CredentialType Type;

            public string TargetName;

            public string Comment;

            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;

            public uint CredentialBlobSize;

            public string CredentialBlob;

            public CredentialManager.CredentialPersistence Persist;

            public uint AttributeCount;

            public IntPtr Attributes;

            public string TargetAlias;

            public string UserName;
        }

        /// <summary>
        /// These numbers match the Win32 credential type values, because they are passed unchanged
        /// to CredRead, CredWrite and CredDelete.
        /// </summary>
        private enum CredentialType
        {
            Generic = 1,
            DomainPassword = 2,
            DomainCertificate = 3,
            DomainVisiblePassword = 4,
            GenericCertificate = 5
        }
    }
}
