/*
 * Encrypts a stream with AES-256 in CBC mode behind a fixed 51-byte header, stores an HMAC-SHA1 of
 * everything after that header in the header, and on the way back checks the header, the key-check
 * bytes and the HMAC before decrypting. The constructor derives one key that feeds the cipher, the
 * HMAC and the key check, and it fills a header template that all later calls share. Callers
 * encrypt first with EncryptStream or EncryptFile, then call AddHMACtoStream or AddHMACtoFile on
 * the finished output, because the header is rewritten at offset 0. A random prefix of 2 to 15
 * bytes, which carries its own length, is encrypted ahead of the data and dropped on decryption.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using App.Holders;

namespace AESCryptoLib
{
	public sealed class AESUtils
	{
		/// <summary>
		/// Pack = 1 leaves no gaps, so the marshalled size is 8+12+1+4+2+1+1+2+20 = 51 bytes, and
		/// that size is both stored as HeaderSize and used as the payload offset.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 1)]
		private struct FileHeader
		{
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=8)]
			public  string    AESFlag;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=12)]
			public  string    CreateSite;
			public  byte      Reserved;
			public  int       CreateAppId;
			public  short     HeaderSize;   
			/// <summary>
			/// Holds the first two bytes of SHA-1 applied twice to the derived key, so a wrong pass
			/// phrase is refused before any HMAC work.
			/// </summary>
			public  byte      KeyCheck0;
			public  byte      KeyCheck1;
			public  short     PayloadHashLength;
			/// <summary>
			/// The 20 bytes match the HMAC-SHA1 output, so AddHMACtoStream fills the array exactly.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray,SizeConst=20)]
			public  byte[]    PayloadHash;
		}

		private byte[] keyCheck;
		private HMACSHA1 hashobj;
		private ICryptoTransform encryptor;
		private ICryptoTransform decryptor;
		private int MinPaddingBytes = 2;
		private int MaxPaddingBytes = 16;
		private bool CreateCryptoPad_enable = true;
		/// <summary>
		/// The constructor fills this template and every WriteHeaderToFile call writes it, while
		/// AddHMACtoStream and VerifyAndDecryptStream update it, so one instance carries the last
		/// hash across calls.
		/// </summary>
		private FileHeader headerData_globalInstance = new FileHeader();

		//CreateHeader: uses incoming param 'initVector' to create a 16 byte initialization vector
		//used in the encryption process.  Key, HMAC and IV are used to construct an AES encryption object
		//which is stored as a private member variable

		//Construct with incoming PassPhrase, InitVec and SaltVal

		public AESUtils(  string passPhrase, string initVector, string saltValue)
		{
			  
			#region c
			headerData_globalInstance.AESFlag = EncodedStrings.DecodeString(1718);
			headerData_globalInstance.CreateSite = EncodedStrings.DecodeString(2218);
			headerData_globalInstance.CreateAppId = 0;
			headerData_globalInstance.Reserved = 2;
			headerData_globalInstance.HeaderSize = (short)Marshal.SizeOf(headerData_globalInstance);

			byte[] initVectorBytes = null;
			byte[] saltValueBytes = null;
			initVectorBytes = Encoding.ASCII.GetBytes(initVector);
			// The IV is the ASCII bytes of initVector, so it must be exactly 16 characters, one
			// AES block.
			if (initVectorBytes.Length != 16)
				throw new Exception(EncodedStrings.DecodeString(2235));

			// A null salt becomes an empty array, so the key derivation still gets a salt array.
			if (saltValue == null)
				saltValueBytes = new byte[0];
			else
				saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

			int passwordIterations = 5;
			PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes,
				EncodedStrings.DecodeString(2358), passwordIterations);
			int keySize = 256;
			// This yields 32 bytes for AES-256, and the same bytes also key the HMAC and the key
			// check, so all three change together with the pass phrase, the salt or the iteration
			// count.
			byte[] keyBytes = password.GetBytes(keySize / 8);

			hashobj = new HMACSHA1(keyBytes);
			headerData_globalInstance.PayloadHashLength = (short)(hashobj.HashSize / 8);
			headerData_globalInstance.PayloadHash = new byte[headerData_globalInstance.PayloadHashLength];

			keyCheck = CRC_check(keyBytes);
			headerData_globalInstance.KeyCheck0 = keyCheck[0];
			headerData_globalInstance.KeyCheck1 = keyCheck[1];

			RijndaelManaged symmetricKey = new RijndaelManaged();
			symmetricKey.Mode = CipherMode.CBC;
			// Both transforms are built once with the fixed IV and reused by every call, which is
			// why their use is wrapped in lock(this).
			encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
			decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
			#endregion
		}

		//EncryptFile feeds input stream to EncryptStream
		public void EncryptFile(string sourceFile, string destFile)
		{
		    #region c
			FileStream fInput  = new FileStream(sourceFile,FileMode.Open);
			FileStream fOutput = new FileStream(destFile,FileMode.Create);
			EncryptStream(fInput,fOutput);
			fInput.Close();
			fOutput.Close();
			#endregion
		}

		//EncryptStream: inStream -> encrypt -> outStream
		public void EncryptStream(Stream inStream, Stream outStream)
		{
			#region c
			byte[] cryptoPad = CreateCryptoPad();
			
			// The header is written with the hash the template currently holds, which is all zero
			// bytes on a fresh instance until AddHMACtoStream rewrites it.
			WriteHeaderToFile(outStream);

			lock (this)
			{
				CryptoStream csEncrypt = new CryptoStream(outStream,
					encryptor, CryptoStreamMode.Write);
				if (CreateCryptoPad_enable)
					csEncrypt.Write(cryptoPad,0,cryptoPad.Length);
				
				int nBytes;
				byte[] buf = new byte[1024];
				do
				{
					nBytes = inStream.Read(buf,0,1024);
					csEncrypt.Write(buf,0,nBytes);
				} while(nBytes > 0);
				// This writes the last block with the cipher's padding, and without it the tail of
				// the data would be lost.
				csEncrypt.FlushFinalBlock();
				csEncrypt.Close();
			}
			#endregion
		}
		private byte[] CRC_check(byte[] str)
		{
			#region c
			byte[] temp, hash, result;
			byte[] flag = new byte[2];
			result = flag;
			var sha = System.Security.Cryptography.SHA1.Create();
			temp   = sha.ComputeHash(str);
			hash   = sha.ComputeHash(temp);
			result[0] = hash[0];
			result[1] = hash[1];
			return result;
			#endregion
		}
		//Use FIPS 140.2 compliant RNGCrypto to fill this array with good random data
		private byte[] CreateCryptoPad()
		{
			#region c
			if (!CreateCryptoPad_enable) return null;
			RNGCryptoServiceProvider myRNGProvider = new RNGCryptoServiceProvider();
			byte[] lengthByte = new byte[1];
			myRNGProvider.GetBytes(lengthByte);
			// lengthByte % 14 gives 0 to 13, so numBytes is 2 to 15 and fits in four bits; for
			// example, a random byte of 200 gives 200 % 14 = 4 and numBytes = 6.
			int  numBytes = MinPaddingBytes + lengthByte[0] % (MaxPaddingBytes - MinPaddingBytes);
			byte[] randNums = new byte[numBytes]; 
			myRNGProvider.GetBytes(randNums);
			// Bits 0-1 of the first byte and bits 2-3 of the second byte carry numBytes; for 6
			// (0110), the first byte ends in 10 and the second has bit 2 set.
			randNums[0] =   (byte)(
			  (    (randNums[0] & 0xFC)) |(numBytes &0x03 )
			);
			randNums[1] =  (byte)(
			((byte )(randNums[1]&0xF3)) |(numBytes &0x0C )
			);
			return randNums;
			#endregion
		}
		public void WriteHeaderToFile(Stream s)
		{
			#region c
			long tmpPos;
		
			FileHeader  headerData = new FileHeader();
			headerData = (FileHeader)headerData_globalInstance;

			int nBytes = Marshal.SizeOf(headerData);
			
			IntPtr buffer = Marshal.AllocHGlobal(nBytes);
			
			try
			{
				Marshal.StructureToPtr(headerData,buffer,false);
				
				byte[] tmpArray = new byte[nBytes];
				Marshal.Copy(buffer,tmpArray,0,tmpArray.Length);
				
				// The header is always written at offset 0, so the stream must be seekable, and a
				// second call overwrites the header in place.
				tmpPos = s.Seek(0L,SeekOrigin.Begin);

				s.Write(tmpArray,0,	tmpArray.Length);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
			#endregion
		}
		private static FileHeader GetHeaderData(Stream s)
		{
		    #region c
		    FileHeader tmpHeader = new FileHeader();
			int hSize = Marshal.SizeOf(typeof(FileHeader));
			byte[] tmpArray = new Byte[hSize]; 

			int nRead = s.Read(tmpArray,0,hSize);
			IntPtr tmpPtr = Marshal.AllocHGlobal(tmpArray.Length);
			try
			{
				Marshal.Copy(tmpArray, 0, tmpPtr,tmpArray.Length);
				Object o = Marshal.PtrToStructure(tmpPtr, typeof(FileHeader));
				tmpHeader = (FileHeader)o;	
			}
			finally
			{
				Marshal.FreeHGlobal(tmpPtr);
			}
			return tmpHeader;
		    #endregion
		}

		//CalcFilePayloadHash: compute HMAC hash of all data after the header
		public byte[] CalcFilePayloadHash( Stream inStream)
		{
			#region c
			// The stream is hashed from HeaderSize to its end, which covers the prefix and the
			// ciphertext but never the header that holds the hash; the array allocated first is
			// replaced by the result.
			byte[] tmpByte = new byte[(short)headerData_globalInstance.PayloadHashLength];
			long tmpPos = inStream.Seek(headerData_globalInstance.HeaderSize,SeekOrigin.Begin);
			tmpByte = hashobj.ComputeHash(inStream);
			return tmpByte;
			#endregion
		}
		//AddHMACtoFile: store the HMAC hash of the payload in the file header
		public void AddHMACtoFile(string destFile)
		{
			#region c
			FileStream stmInput  = new FileStream(destFile, FileMode.Open);
			AddHMACtoStream(stmInput);
			stmInput.Close();
			#endregion
		}
		//AddHMACtoStream: store the HMAC hash of the payload in the stream header
		public void AddHMACtoStream(Stream outStream)
		{
			#region c
			byte[] tmpByte = new byte[(short)headerData_globalInstance.PayloadHashLength];
			tmpByte = CalcFilePayloadHash(outStream);
			// The 20 bytes go into the template, and the whole header is then written again over
			// the one at the start.
			Array.Copy(tmpByte, headerData_globalInstance.PayloadHash, (short)headerData_globalInstance.PayloadHashLength);
			WriteHeaderToFile(outStream);
			#endregion
		}
		
		//Prep file for reading, then feed it to the 2-stream version of the same
		public bool VerifyAndDecryptFile(string sourceFile, string destFile)
		{
			#region c
			bool retval;
			FileStream fileIn  = new FileStream(sourceFile,FileMode.Open);
			FileStream fileOut = new FileStream(destFile,FileMode.Create);
			try
			{
				retval = VerifyAndDecryptStream(fileIn,fileOut);				
			} 
			finally
			{
				fileIn.Close();
				fileOut.Close();
			}
			return retval;
			#endregion
		}
		public bool VerifyAndDecryptStream(Stream inStream, Stream outStream)
		{
			#region c
			FileHeader retrievedHeaderData = GetHeaderData(inStream);
			
			if (retrievedHeaderData.AESFlag != EncodedStrings.DecodeString(1718))
				throw new CryptographicException(EncodedStrings.DecodeString(1731));

			if (retrievedHeaderData.HeaderSize != headerData_globalInstance.HeaderSize)
				throw new CryptographicException(EncodedStrings.DecodeString(1806));


	        // A key-check mismatch stops early, and the pause before throwing matches the pause
	        // taken on a hash mismatch.
	        if (!(retrievedHeaderData.KeyCheck0 == keyCheck[0]) | !(retrievedHeaderData.KeyCheck1 == keyCheck[1]))
			{
				System.Threading.Thread.Sleep(111);
				throw new CryptographicException(EncodedStrings.DecodeString(1899));
			}
		
			// Hashing leaves the stream at its end, which is why the next line seeks back to the
			// first encrypted byte.
			byte[] frameData = CalcFilePayloadHash(inStream);
			long tmpPos = inStream.Seek(headerData_globalInstance.HeaderSize, SeekOrigin.Begin);
			
			// The lengths and every byte are folded into one value with XOR and OR, so all bytes
			// are compared rather than stopping at the first difference, and any nonzero bit
			// rejects the stream.
			int hashDiff = (retrievedHeaderData.PayloadHashLength ^ frameData.Length)
				| (retrievedHeaderData.PayloadHash == null ? 1 : (retrievedHeaderData.PayloadHash.Length ^ frameData.Length));
			if (hashDiff == 0)
			{
				for (int i = 0; i < frameData.Length; i++)
				{
					hashDiff |= frameData[i] ^ retrievedHeaderData.PayloadHash[i];
				}
			}
			if (hashDiff != 0)
			{
				System.Threading.Thread.Sleep(111);
				throw new CryptographicException(EncodedStrings.DecodeString(1986));
			}
		

			// From here the template holds the header that was read, so a later WriteHeaderToFile
			// on this instance writes this stream's hash.
			headerData_globalInstance = retrievedHeaderData;

			lock (this)
			{
				CryptoStream csDecrypt = new CryptoStream(inStream,
					decryptor, CryptoStreamMode.Read);

				int nBytes, pEnd =0;
			
				byte[] buf = new byte[MaxPaddingBytes];

				if (CreateCryptoPad_enable)
				{
					//For security, ignore the random data
					//that was padded to the front end of the
					//payload
				     nBytes= csDecrypt.Read(buf,0,MaxPaddingBytes);
					// The prefix length is rebuilt from the bits that CreateCryptoPad set, for
					// example 2|4 = 6, and only the bytes after it in this first read are written
					// out.
					pEnd = (buf[0] &0x03) | (buf[1] & 0x0C);
					outStream.Write(buf,pEnd,nBytes-pEnd);
				}

				byte[] outData = new byte[1024];

				do
				{
					nBytes = csDecrypt.Read(outData,0,1024);
					outStream.Write(outData,0,nBytes);
				}	while(nBytes > 0);
				csDecrypt.Close();
			}
			// Every failed check throws, so this method only ever returns true.
			return true;
			#endregion
		}
	}	
}
