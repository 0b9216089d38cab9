/*
 * Encrypts strings with a 32-round cipher over 64-bit blocks, keyed by a 16-character key string.
 * EncryptString and Decrypt both get four key words from BuildKey, then handle the data two bytes
 * per block. EncipherBlock or DecipherBlock transforms each pair in place, and Uint32Converter
 * turns each word into four characters with codes 0 to 255 and back.
 */
using System;
using System.Text;
using PelmeTro;

namespace TeaCrypto {
    public class XTea {
        /// <summary>
        /// Encrypt string data
        /// </summary>
        public string EncryptString(string plainString, string key) {
            // Check that the string to be encrypted is valid - must be greater than zero!	
            //
            if (plainString.Length == 0) {
                throw new ArgumentException("Data must be at least 1 character in length.");
            }
            // Derive the key from the key string and convert it to numeric array.
            //
            uint[] keyWords = BuildKey(key);
            // Pad the plain string out within limits.
            //
            if (System.Text.Encoding.UTF8.GetByteCount(plainString) % 2 != 0) {
                // An odd UTF-8 byte count gets one null character, which is one byte, so the loop
                // reads whole pairs; "abc" has 3 bytes and becomes 4.
                plainString += "\0";
            }
            // Loop through the plain string and encrypt the characters in pairs.
            //
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(plainString);
            string result = string.Empty;
            uint[] block = new uint[2];
            // Each byte fills its own 32-bit word, so every 2 plain bytes become one block and 8
            // output characters.
            for (int i = 0; i < bytes.Length; i += 2) {
                block[0] = bytes[i];
                block[1] = bytes[i + 1];
                EncipherBlock(block, keyWords);
                result = result + Uint32Converter.UInt32ToString(block[0]) + Uint32Converter.UInt32ToString(block[1]);
            }
            return result;
        }
        /// <summary>
        /// Decrypts encrypted string data.
        /// </summary>
        public string Decrypt(string encryptedString, string key) {
            // Derive the key from the key string and convert it to numeric array
            //
            uint[] keyWords = BuildKey(key);
            // The encrypted string is in blocks of 8 characters, every 4 characters
            // make one 32 bit word, so we get the words in pairs.
            //
            // We store the data directly as bytes in a byte array.
            //
            int index = 0;
            uint[] block = new uint[2];
            // One block is 8 characters and yields 2 bytes, each the low 8 bits of a deciphered
            // word. A length that is not a multiple of 8 makes the last Substring throw.
            byte[] bytes = new byte[encryptedString.Length / 8 * 2];
            string result;
            for (int i = 0; i < encryptedString.Length; i += 8) {
                block[0] = Uint32Converter.StringToUInt32(encryptedString.Substring(i, 4));
                block[1] = Uint32Converter.StringToUInt32(encryptedString.Substring(i + 4, 4));
                DecipherBlock(block, keyWords);
                bytes[index++] = (byte)block[0];
                bytes[index++] = (byte)block[1];
            }
            result = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            // Trim any padding nulls off the end before returning the string.	
            if (result.Length > 0 && result[result.Length - 1] == 0) {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }
        /// <summary>
        /// Retrieves keytouse bytes from key string
        /// </summary>
        public uint[] BuildKey(string key) {
            if (key.Length == 0) {
                throw new ArgumentException("Key must be between 1 and 16 characters in length");
            }
            // Force the key to be 16 characters in length by padding with blanks.
            //
            key = key.PadRight(16, ' ').Substring(0, 16);
            // Get the underlying unicode bytes and store in 4 unsiged 32 bit words.
            //
            uint[] keyWords = new uint[4];
            // Padding to exactly 16 characters makes this loop run four times, and characters past
            // 16 are ignored. For example, "ab" becomes "ab" plus 14 spaces, and its first word is
            // 97 + 98*256 + 32*65536 + 32*16777216 = 538993249.
            int wordIndex = 0;
            int position = 0;
            while (position < key.Length) {
                keyWords[wordIndex++] = Uint32Converter.StringToUInt32(key.Substring(position, 4));
                position += 4;
            }
            return keyWords;
        }
        /// <summary>
        /// Enciphers a block of two words in place.
        /// </summary>
        private void EncipherBlock(uint[] block, uint[] keyWords) {
            uint y = block[0];
            uint z = block[1];
            uint sum = 0;
            uint delta = 2654435769u;
            uint rounds = 32;
            // Each round mixes z into y with the key word picked by the low two bits of sum, adds
            // delta, then mixes y into z with the key word picked by bits 11 and 12. The first
            // round selects keyWords[0], then (2654435769 >> 11) & 3 = 3 selects keyWords[3].
            while (rounds-- > 0) {
                y += (uint)(((z << 4) ^ (z >> 5)) + z) ^ (sum + keyWords[(int)sum & 3]);
                sum += delta;
                z += (uint)(((y << 4) ^ (y >> 5)) + y) ^ (sum + keyWords[(int)((sum >> 11) & 3)]);
            }
            block[0] = y;
            block[1] = z;
        }
        /// <summary>
        /// Deciphers a block of two words in place.
        /// </summary>
        private void DecipherBlock(uint[] block, uint[] keyWords) {
            uint y = block[0];
            uint z = block[1];
            // The starting sum is the value the encipher loop ends with: 2654435769 * 32 mod 2^32
            // = 3337565984.
            uint sum = 3337565984u;
            uint delta = 2654435769u;
            uint rounds = 32;
            // Runs the rounds in reverse, updating z before y and stepping sum back between them,
            // so each subtraction sees the sum and key word its addition used.
            while (rounds-- > 0) {
                z -= (uint)(((y << 4) ^ (y >> 5)) + y) ^ (sum + keyWords[(int)((sum >> 11) & 3)]);
                sum -= delta;
                y -= (uint)(((z << 4) ^ (z >> 5)) + z) ^ (sum + keyWords[(int)sum & 3]);
            }
            block[0] = y;
            block[1] = z;
        }
    }

    public class Uint32Converter {
        /// <summary>
        /// Converts String Of 4 Chars To 1 UInt32
        /// </summary>
        public static uint StringToUInt32(string value) {
            // Packs four characters little-endian, first character in the low byte; a code above
            // 255 spills into the next byte's bits.
            return (uint)value[0]
                + ((uint)value[1] << 8)
                + ((uint)value[2] << 16)
                + ((uint)value[3] << 24);
        }
        /// <summary>
        /// Converts 1 UInt32 To String Of 4 Chars
        /// </summary>
        public static string UInt32ToString(uint value) {
            // Writes the low byte first, the inverse of StringToUInt32.
            StringBuilder builder = new StringBuilder();
            builder.Append((char)(value & 255));
            StringBuilder appended = builder.Append((char)((value >> 8) & 255));
            builder.Append((char)((value >> 16) & 255));
            builder.Append((char)((value >> 24) & 255));
            return builder.ToString();
        }
    }
}
