/*
 * Encrypts a stream or file with AES-256 in CBC mode behind a fixed-size binary header, and can
 * verify and decrypt it again. The constructor turns the pass phrase and salt into one 32-byte key
 * that drives both the cipher and an HMAC-SHA1, and stores two check bytes of that key in the
 * shared FileHeader. To produce a file, call EncryptStream, which writes the header and then the
 * ciphertext, and then AddHMACtoStream, which hashes everything after the header and rewrites the
 * header with that hash. VerifyAndDecryptStream checks the header, the key bytes and the HMAC
 * before it decrypts anything, and strips the random prefix that encryption added.
 */
using System;
using System.IO;
using System.Threading;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace AESCryptoLib
{
    public class AESUtils
    {
        private byte[] keyCheckHash;
        private HMACSHA1 hmacsha1;
        private ICryptoTransform encryptor;
        private ICryptoTransform decryptor;
        /// <summary>
        /// Lower bound of the random prefix length; the length must stay below 16 so it fits in the
        /// four bits that CalcPadding stores.
        /// </summary>
        private int minPadLen = 2; // 2..15
        /// <summary>
        /// Exclusive upper bound for the prefix length, and also the number of decrypted bytes read
        /// first when decrypting to recover that length.
        /// </summary>
        private int maxPadLen = 16;
        private bool doMessagePadding = true;
        /// <summary>
        /// With sequential layout and Pack = 1 the marshalled header is exactly 8+12+1+4+2+1+1+2+20
        /// = 51 bytes with no gaps. The string fields are fixed buffers that include a terminator,
        /// so at most 7 and 11 characters survive.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct EncryptedFileHeaderStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string FileType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string ProgramName;
            public byte ProgVersion;
            public int BitField;
            public Int16 HeaderSize;
            public byte KeyHashLSB;
            public byte KeyHashMSB;
            public Int16 FileHashLengthBytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] FileHash;
        }
        /// <summary>
        /// Shared header state: WriteHeaderToFile writes it, AddHMACtoStream fills in its FileHash,
        /// and a successful verify replaces it with the header read from the input.
        /// </summary>
        private EncryptedFileHeaderStruct FileHeader = new EncryptedFileHeaderStruct();

        public AESUtils(string passPhrase, string initVector, string saltValue)
        {
            FileHeader.FileType = "AES256";
            FileHeader.ProgramName = "PelmeTro";
            FileHeader.BitField = 0;
            FileHeader.ProgVersion = 2;
            // The marshalled size (51) marks where the ciphertext starts, and a reader rejects
            // files whose stored size differs.
            FileHeader.HeaderSize = (short)(Marshal.SizeOf(FileHeader));

            #region key and iv generation
            byte[] initVectorBytes;
            byte[] saltValueBytes;
            byte[] keyBytes;

            initVectorBytes = System.Text.Encoding.ASCII.GetBytes(initVector);
            // The IV must be exactly 16 ASCII bytes, one AES block; anything else stops
            // construction.
            if (initVectorBytes.Length != 16)
            {
                throw new Exception("Encryption parameter error, IV is blank or not 16 bytes long.");
            }

            // A null salt becomes an empty salt rather than failing in GetBytes.
            if (saltValue == null)
            {
                saltValueBytes = new byte[0];
            }
            else
            {
                saltValueBytes = System.Text.Encoding.ASCII.GetBytes(saltValue);
            }

            // conditioning of key and IV using prng
            int passwordIterations = 5;
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, "SHA1", passwordIterations);

            int keySize=256; // bits
            // 256 / 8 = 32 key bytes. The same bytes key the HMAC below and the AES transforms.
            keyBytes = password.GetBytes(keySize / 8);

            hmacsha1 = new HMACSHA1(keyBytes);
            // HashSize is 160 bits for HMAC-SHA1, so 20 bytes, which matches the 20-byte FileHash
            // array in the struct.
            FileHeader.FileHashLengthBytes = (Int16)(hmacsha1.HashSize / 8);
            FileHeader.FileHash = new byte[FileHeader.FileHashLengthBytes];

            keyCheckHash = GetKeyCheckHash(keyBytes); // get two locking bytes to check if wrong key is being used
            FileHeader.KeyHashLSB = this.keyCheckHash[0];
            FileHeader.KeyHashMSB = this.keyCheckHash[1];

            #endregion key and iv generation

            #region Rijndael AES CBC
            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            // The encryptor and decryptor are built once and reused by every call on this
            // instance.
            encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
            decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
            #endregion Rijndael AES CBC
        }

        public void EncryptFile(string sourceFile, string destFile)
        {
            // Opens an existing source and creates or truncates the destination. No HMAC is added
            // here, so AddHMACtoFile must be run on destFile afterwards.
            FileStream inStream = new FileStream(sourceFile, FileMode.Open);
            FileStream outStream = new FileStream(destFile, FileMode.Create);
            EncryptStream(inStream, outStream);
            inStream.Close();
            outStream.Close();
        }


        public void EncryptStream(Stream inStream, Stream outStream)
        {
            // Done before the lock; it returns null when padding is off, and that value is only
            // used under the same flag.
            byte[] padding = CalcPadding();
            // Seeks to offset 0, so outStream must be seekable. The header goes out with the
            // FileHash it holds now, and AddHMACtoStream later overwrites it in place.
            WriteHeaderToFile(outStream);

            // Serialises use of the shared encryptor across threads that share this instance.
            lock (this)
            {
                CryptoStream encryptStream = new CryptoStream(outStream, encryptor, CryptoStreamMode.Write);
                if (doMessagePadding)
                {
                    encryptStream.Write(padding, 0, padding.Length);
                }
                byte[] buffer = new byte[1024];
                int bytesRead;
                do
                {
                    // The loop ends after a read returns 0; writing 0 bytes on that last pass has
                    // no effect.
                    bytesRead = inStream.Read(buffer, 0, 1024);
                    encryptStream.Write(buffer, 0, bytesRead);
                } while (bytesRead > 0);
                encryptStream.FlushFinalBlock();
                // Closing the CryptoStream also closes outStream, so a caller cannot keep writing
                // to it.
                encryptStream.Close();
            }
        }

        // used to return two digits from derived key which can be used to verify 
        // if correct key was used (bytes 0 and 1 of the hash)
        private byte[] GetKeyCheckHash(byte[] keyBytes)
        {
            byte[] HashXbits = new byte[2];
            byte[] resultHash;
            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] tempHash1 = sha.ComputeHash(keyBytes);
            resultHash = sha.ComputeHash(tempHash1);
            HashXbits[0] = resultHash[0];
            HashXbits[1] = resultHash[1];
            return HashXbits;
        }

        /// <summary>
        /// Builds a prefix of 2 to 15 random bytes whose first two bytes also carry its own length.
        /// </summary>
        private byte[] CalcPadding()
        {
            if (!doMessagePadding) return null;

            RNGCryptoServiceProvider randomNumberGenerator = new RNGCryptoServiceProvider();
            int seed = DateTime.Now.Millisecond + (int)DateTime.Now.Ticks;
            Random rnd = new Random(seed);
            // rnd.Next(14) yields 0..13, so numbytes is 2..15 and always fits in four bits.
            int numbytes = minPadLen + rnd.Next(maxPadLen - minPadLen);
            byte[] padding = new byte[numbytes];
            randomNumberGenerator.GetBytes(padding);

            // encode the length of the pad section, bits 0:1 and 2:3 of first/second bytes
            padding[0] = (byte)((padding[0] & 0xFC) | (numbytes & 0x03));
            // Example: numbytes = 6 stores 6 & 3 = 2 in byte 0 and 6 & 12 = 4 in byte 1; the
            // decoder ORs them back to 6.
            padding[1] = (byte)((padding[1] & 0xF3) | (numbytes & (0x03 << 2)));  //  byte 1 gets bits 2:3   

            return padding;
        }

        // used to rewrite the file header without doing a complete read/write/encrypt cycle
        public void WriteHeaderToFile(Stream s)
        {
            s.Seek(0, SeekOrigin.Begin);
            int SizeOfStruct = Marshal.SizeOf(FileHeader);
            // The size from the type is the one used; both give the same 51 bytes.
            SizeOfStruct = Marshal.SizeOf(typeof(EncryptedFileHeaderStruct));
            IntPtr buffer = Marshal.AllocCoTaskMem(SizeOfStruct);

            try
            {
                Marshal.StructureToPtr(FileHeader, buffer, false);
                byte[] bytes = new byte[SizeOfStruct];
                Marshal.Copy(buffer, bytes, 0, bytes.Length);

                s.Write(bytes, 0, bytes.Length); // write to file where file pointer is currently pointing
            }
            finally
            {
                Marshal.FreeCoTaskMem(buffer);
            }

        }

        private static EncryptedFileHeaderStruct ReadHeaderFromFile(Stream s)
        {
            int SizeOfStruct = Marshal.SizeOf(typeof(EncryptedFileHeaderStruct));
            byte[] bytes = new byte[SizeOfStruct];
            // Reads a single time and does not check the count, so a short read leaves the
            // remaining bytes zero.
            s.Read(bytes, 0, SizeOfStruct);
            IntPtr buffer = Marshal.AllocCoTaskMem(bytes.Length);

            try
            {
                // Copy the array to unmanaged memory.
                Marshal.Copy(bytes, 0, buffer, bytes.Length);
                // Copy the unmanaged memory to a new struct.
                object obj = Marshal.PtrToStructure(buffer, typeof(EncryptedFileHeaderStruct));
                return (EncryptedFileHeaderStruct)obj;
            }
            finally
            {
                Marshal.FreeCoTaskMem(buffer);
            }
        }

        /// <summary>
        /// Computes the HMAC from HeaderSize to the end of the stream, so it covers the ciphertext
        /// but not the header that will hold the result.
        /// </summary>
        public byte[] CalcFilePayloadHash(Stream inStream)
        {
            byte[] filehash = new byte[FileHeader.FileHashLengthBytes];
            // after the file header, compute hash for the rest of the file contents
            inStream.Seek(FileHeader.HeaderSize, SeekOrigin.Begin);
            filehash = hmacsha1.ComputeHash(inStream);
            return filehash;

        }

        public void AddHMACtoFile(string destFile)
        {
            // The file is opened without truncation so the header can be rewritten in place over
            // the first 51 bytes.
            FileStream outStream = new FileStream(destFile, FileMode.Open);
            AddHMACtoStream(outStream);
            outStream.Close();
        }

        public void AddHMACtoStream(Stream outStream)
        {
            byte[] filehash = new byte[FileHeader.FileHashLengthBytes];
            filehash = CalcFilePayloadHash(outStream);
            // Replaces the shared header's hash, so later header writes on this instance also
            // carry this value.
            FileHeader.FileHash = filehash;  // copy to the header which will be stored when written next line
            WriteHeaderToFile(outStream);
            return;
        }


        public bool VerifyAndDecryptFile(string sourceFile, string destFile)
        {
            FileStream inStream = new FileStream(sourceFile, FileMode.Open);
            // opened without truncating: a file already at destFile is kept when verification fails
            FileStream outStream = new FileStream(destFile, FileMode.OpenOrCreate);
            try
            {
                bool retVal = VerifyAndDecryptStream(inStream, outStream);
                // Cuts off any older, longer content left in an existing destination file beyond
                // the decrypted data.
                outStream.SetLength(outStream.Position);
                return retVal;

            }
            finally
            {
                inStream.Close();
                outStream.Close();
            }
        }

        public bool VerifyAndDecryptStream(Stream inStream, Stream outStream)
        {
            EncryptedFileHeaderStruct TempFileHeader = ReadHeaderFromFile(inStream);

            // is this an encrypted file? else don't try
            if (TempFileHeader.FileType != "AES256") 
            {
                throw new Exception("Encrypted file header is not correct.");
            }
            // file header structure needs to be the same for both reader and stored encrypted file
            if (TempFileHeader.HeaderSize != FileHeader.HeaderSize)
            {
                throw new Exception("Encrypted file header structure not compatible");
            }

            // Either stored check byte differing means the pass phrase or salt gives a different
            // key, so the method stops before hashing or decrypting.
            if ((TempFileHeader.KeyHashLSB != this.keyCheckHash[0]) |
                (TempFileHeader.KeyHashMSB != this.keyCheckHash[1]))
            {
                // wait 0.1 secs before returning error
                Thread.Sleep(111);
                throw new Exception("Cannot decrypt file, passwords do not match");  // don't try
            }

            //else compute hash and see if it matches the hash in file header
            byte[] filehash = new byte[FileHeader.FileHashLengthBytes];
            // Leaves the stream at its end, which is why the next step seeks back to the
            // ciphertext.
            filehash = CalcFilePayloadHash(inStream);

            inStream.Seek((int)FileHeader.HeaderSize, SeekOrigin.Begin);

            // Compares all 20 bytes against the hash stored in the header; any mismatch stops
            // before any output is written.
            for (int i = 0; i < filehash.Length; i++)
            {
                if (filehash[i] != TempFileHeader.FileHash[i])
                {
                    // wait 0.1 secs before returning error
                    Thread.Sleep(111);
                    throw new Exception("Decrypt error: message authentication failed, file not authentic, or contents have been corrupted or tampered with.");
                }
            }

            // else returned with no error meaning it is OK to decrypt
            FileHeader = TempFileHeader;
            lock (this)
            {
                CryptoStream decryptStream = new CryptoStream(inStream, decryptor, CryptoStreamMode.Read);
                int paddingOffset = 0;
                byte[] padding = new byte[maxPadLen];
                int bytesRead;

                if (doMessagePadding)
                {
                    // read first 16 bytes to get the padding length
                    bytesRead = decryptStream.Read(padding, 0, maxPadLen);
                    // Rebuilds the prefix length from bits 0:1 of byte 0 and bits 2:3 of byte 1,
                    // for example 2 | 4 = 6.
                    paddingOffset = (padding[0] & 0x03) | (padding[1] & (0x03 << 2)); // bits 0,1 |  bits 2,3
                    // With a 6-byte prefix and 16 bytes read, bytes 6..15 are written, so the
                    // first 10 plaintext bytes come through here.
                    outStream.Write(padding, paddingOffset, bytesRead - paddingOffset);
                }

                byte[] buffer = new byte[1024];
                do
                {
                    bytesRead = decryptStream.Read(buffer, 0, 1024);
                    outStream.Write(buffer, 0, bytesRead);
                } while (bytesRead > 0);
                decryptStream.Close(); // also closes the underlying stream

            }

            // Every failure throws, so the method only ever returns true.
            return true;
        }
    }
}
