/*
 * Encrypts and decrypts files and streams with AES in CBC mode, using a key derived from a
 * password, and guards the ciphertext with an HMAC-SHA1 kept in a fixed-size binary header. The
 * constructor derives the key once and builds the shared HMAC and cipher transforms. Encryption
 * writes the header, then a random-length salt and the data through one CryptoStream. LoadMac or
 * LoadMacFromFile must then run on the finished output to hash everything after the header and
 * rewrite the header at offset zero. Decryption reads and checks that header, verifies the MAC,
 * and then strips the salt.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO;
using Alphaleonis.Win32.Filesystem;
using System.Threading;

namespace DriveSync
{
    public class FileEncryptor
    {

        #region Members

        /// <summary>
        /// Two bytes taken from a double SHA-1 of the derived key; they are stored in the header
        /// and compared on decrypt to reject a wrong password early.
        /// </summary>
        private byte[] passwordCheck = null;
        private HMACSHA1 hmac = null;
        /// <summary>
        /// Both transforms are built once per instance and reused by every stream, which is why
        /// EncryptStream and DecryptStream lock on this instance.
        /// </summary>
        private ICryptoTransform encryptor = null;
        private ICryptoTransform decryptor = null;
        /// <summary>
        /// Starts as the template that WriteHeader writes. After a successful MAC check,
        /// DecryptStream replaces it with the header read from the file.
        /// </summary>
        private EncryptionHeader header;
        /// <summary>
        /// With these bounds, GenerateSalt yields lengths from 2 to 15, so every length fits in the
        /// four bits it hides in the salt's first two bytes.
        /// </summary>
        private int minSaltLength = 2;
        private int maxSaltLength = 16;
        private bool useSalt = true;

        #endregion

        #region Methods

        public FileEncryptor(
                string password,
                string iv, string salt)
        {
            header.CipherName   = "AES256"; 
            header.Signature = "PelmeTro";      
            header.Flags = (int) 0; 
            header.Version    = 2;                
            // Marshal.SizeOf uses the packed layout: 8 + 12 + 1 + 4 + 2 + 1 + 1 + 2 + 20 gives 51
            // bytes. ComputeMac and DecryptStream use this value as the offset where ciphertext
            // begins.
            header.HeaderSize    = (short) Marshal.SizeOf(header);

            byte[] ivBytes = null;

            byte[] saltBytes = null;

            ivBytes = Encoding.ASCII.GetBytes(iv);
            // ASCII encodes one byte per character, so the IV string must be exactly 16 characters
            // to match the AES block size.
            if (ivBytes.Length != 16)
            {       
                throw new Exception("Encryption parameter error, IV is blank or not 16 bytes long.");
            }

            if (salt == null)
            {
                saltBytes = new byte[0];
            }
            else
            {
                saltBytes = Encoding.ASCII.GetBytes(salt);
            }

            int iterations = 5;
            PasswordDeriveBytes keyDerivation = new PasswordDeriveBytes(
                                        password,
                                        saltBytes,
                                        "SHA1",  // Hash algorithm to use for derivation.
                                        iterations);   // No. of iterations for psudo generation.

            int keySize = 256;
            // 256 bits gives 32 bytes, and that one key feeds the HMAC, the password check and the
            // AES transforms.
            byte[] keyBytes = keyDerivation.GetBytes(keySize / 8);

            hmac = new HMACSHA1(keyBytes);

            // HMAC-SHA1 produces 160 bits, so MacLength is 20, matching the SizeConst of the Mac
            // field.
            header.MacLength    = (short)(hmac.HashSize/8);
            header.Mac = new byte[header.MacLength];

            passwordCheck = ComputePasswordCheck(keyBytes);
            header.PasswordCheck0 = passwordCheck[0];
            header.PasswordCheck1 = passwordCheck[1];

            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Mode = CipherMode.CBC;
            encryptor = rijndael.CreateEncryptor(keyBytes, ivBytes);
            decryptor = rijndael.CreateDecryptor(keyBytes, ivBytes);
        }

        public void EncryptFile
            (string sourcePath, string targetPath)
        {
            Stream source = Alphaleonis.Win32.Filesystem.File.OpenRead(sourcePath);
            Stream target = Alphaleonis.Win32.Filesystem.File.Create(targetPath);
            // EncryptStream closes the CryptoStream, which also closes target. The MAC therefore
            // has to be added afterwards by reopening the file with LoadMacFromFile.
            EncryptStream(source, target);
            source.Close();
            target.Close();
        }

        public void EncryptStream(Stream input, Stream output)
        {
            byte[] saltBytes = GenerateSalt();
            // The header goes out with an all-zero Mac at this point. LoadMac fills it in later by
            // seeking back to offset zero.
            WriteHeader(output);
            lock (this)
            {
                CryptoStream cryptoStream = new CryptoStream(
                    output,
                    encryptor, CryptoStreamMode.Write);
                if (useSalt)
                {
                    // The salt is encrypted as the first plaintext bytes, so identical inputs give
                    // different ciphertext even though the key and IV stay fixed.
                    cryptoStream.Write(saltBytes, 0, saltBytes.Length);
                }
                int bytesRead = 0;
                byte[ ] buffer= new byte[1024];;
                do
                {
                    bytesRead = input.Read(buffer, 0, 1024);
                    cryptoStream.Write(buffer, 0, bytesRead);
                } while (bytesRead > 0);

                // This writes the final padded block. Closing the CryptoStream then closes the
                // output stream as well.
                cryptoStream.FlushFinalBlock();
                cryptoStream.Close();
            }
        }

        private byte[] ComputePasswordCheck(byte[] keyBytes)
        {
            byte[] result = new byte[2];          
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();

            byte[] firstHash = sha1.ComputeHash(keyBytes);

            byte[] secondHash = sha1.ComputeHash(firstHash);
            result[0] = secondHash[0];
            result[1] = secondHash[1];
            return result;
        }

        private byte[] GenerateSalt()
        {
            if (!useSalt) return null;
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            byte[] lengthSeed = new byte[1];
            rng.GetBytes(lengthSeed);
            // For example, a seed byte of 200 gives 2 + 200 % 14 = 2 + 4 = 6.
            int saltLength = minSaltLength + lengthSeed[0] % (maxSaltLength - minSaltLength);
            byte[ ] saltBytes = new byte[saltLength];
            rng.GetBytes(saltBytes);
            // The length is hidden in bits 0–1 of byte 0 and bits 2–3 of byte 1. For length 13
            // (binary 1101), byte 0 keeps 1 and byte 1 keeps 12, and DecryptStream adds them back
            // to 13.
            saltBytes[0] = (byte) ((saltBytes[0] & 252) | (saltLength & 3));
            saltBytes[1] = (byte) ((saltBytes[1] & 243) | (saltLength & 12));     
            return saltBytes;
        }

        /// <summary>
        /// Seeks to the start before writing, so the same method serves both the initial write and
        /// the later rewrite that adds the Mac.
        /// </summary>
        public void WriteHeader(Stream stream)
        {
            
                stream.Seek(0, SeekOrigin.Begin);
                int size = Marshal.SizeOf(header);
                size     = Marshal.SizeOf(typeof(EncryptionHeader));
                IntPtr buffer = Marshal.AllocCoTaskMem(size);
                try
                {
                    Marshal.StructureToPtr(header, buffer, false);
                    byte[] result = new byte[size];
                    Marshal.Copy(buffer, result, 0, result.Length);
                    stream.Write(result, 0, result.Length);
                }
                finally
                {
                    Marshal.FreeCoTaskMem(buffer);
                }
        }

        /// <summary>
        /// Reads the struct's byte size from the current position and marshals those bytes back
        /// into the struct, mirroring WriteHeader.
        /// </summary>
        private static EncryptionHeader ReadHeader(Stream stream)
        {
            int size;
            size = Marshal.SizeOf(typeof(EncryptionHeader));
            byte[] result = new byte[size];
            stream.Read(result, 0, size);
            IntPtr buffer = Marshal.AllocCoTaskMem(result.Length);
            try
            {
                Marshal.Copy(result, 0, buffer, result.Length);
                return (EncryptionHeader)Marshal.PtrToStructure(buffer, typeof(EncryptionHeader));
            }
            finally
            {
                Marshal.FreeCoTaskMem(buffer);
            }
        }

        /// <summary>
        /// Hashes from the end of the header to the end of the stream, so the MAC covers the salt
        /// and the ciphertext but never the header holding it.
        /// </summary>
        public byte[] ComputeMac(Stream input)
        {
            long position = input.Seek(header.HeaderSize, SeekOrigin.Begin);
            return hmac.ComputeHash(input);
        }

        public void LoadMacFromFile(string targetPath)
        {
            FileStream output = new FileStream(targetPath, FileMode.Open);
            LoadMac(output);
            output.Close();
        }

        /// <summary>
        /// The stream must be readable, writable and seekable. After hashing it is left at its end,
        /// and WriteHeader rewinds it to overwrite the header.
        /// </summary>
        public void LoadMac(Stream output)
        {
            byte[] mac = new byte[(header.MacLength)];
            mac = ComputeMac(output);
            header.Mac = mac;
            WriteHeader(output);
        }

        public bool DecryptFile(string sourcePath,string targetPath)
        {
            bool result;
            Stream source = Alphaleonis.Win32.Filesystem.File.OpenRead(sourcePath);
            Stream target = Alphaleonis.Win32.Filesystem.File.OpenWrite(targetPath);
            try
            {
                result = DecryptStream(source, target);
                // OpenWrite does not truncate an existing file, so this trims any bytes left over
                // from a longer earlier file.
                target.SetLength(target.Position);
            }
            finally
            {
                source.Close();
                target.Close();
            }
            return result;
        }

        public bool DecryptStream(Stream input,Stream output)
        {

            EncryptionHeader fileHeader;
            fileHeader = ReadHeader(input);
            if (fileHeader.CipherName != "AES256")
            {
                throw new Exception("Encrypted file header is not correct.");
            }
            if (fileHeader.HeaderSize != header.HeaderSize)
            {
                throw new Exception("Encrypted file header structure not compatible");
            }
            // Uses the non-short-circuit | so both bytes are always compared.
            if (!(fileHeader.PasswordCheck0 == passwordCheck[0]) | !(fileHeader.PasswordCheck1 == passwordCheck[1]))
            {
                Thread.Sleep(111);
                throw new Exception("Cannot decrypt file, passwords do not match");
            }

            byte[] mac = ComputeMac(input);
            // ComputeMac has read to the end, so the stream is rewound to where the ciphertext
            // starts before decrypting.
            long position = input.Seek(header.HeaderSize, SeekOrigin.Begin);

            for (int i = 0; i < mac.Length; i++)
            {
                if (mac[i] != fileHeader.Mac[i])
                {
                    Thread.Sleep(111);
                    throw new Exception("Decrypt error: message authentication failed, file not authentic, or contents have been corrupted or tampered with.");
                }
            }

            header = fileHeader;

            lock (this)
            {
                CryptoStream cryptoStream = new CryptoStream(
                    input,
                    decryptor,
                    CryptoStreamMode.Read);

                int bytesRead;
                int saltLength = 0;

                byte[] saltBuffer = new byte[maxSaltLength];

                if (useSalt)
                {
                    bytesRead = cryptoStream.Read(saltBuffer, 0, maxSaltLength);
                    // This rebuilds the length from the bits set in GenerateSalt. The rest of the
                    // 16 bytes read here are already plaintext and are written out.
                    saltLength = (saltBuffer[0] & 3) + (saltBuffer[1] & 12);
                    output.Write(saltBuffer, saltLength, bytesRead - saltLength);
                }

                byte[ ] buffer= new byte[1024];;

                do
                {
                    bytesRead = cryptoStream.Read(buffer, 0, 1024);
                    output.Write(buffer, 0, bytesRead);
                } while (bytesRead > 0);

                cryptoStream.Close();
            }
            return true;
        }

        /// <summary>
        /// Pack = 1 removes padding so the byte layout is fixed. With no CharSet given, each
        /// ByValTStr character takes one byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct EncryptionHeader
        {
            [MarshalAs (UnmanagedType.ByValTStr, SizeConst=8)]
            public string CipherName;      
            [MarshalAs (UnmanagedType.ByValTStr, SizeConst=12)]
            public string Signature;      
            public byte Version;        
            public int Flags;          
            public short HeaderSize;
            public byte PasswordCheck0;         
            public byte PasswordCheck1;        
            public short MacLength;        
            [MarshalAs (UnmanagedType.ByValArray, SizeConst=20)]
            public byte[ ] Mac;
        };

        #endregion

    }

}
