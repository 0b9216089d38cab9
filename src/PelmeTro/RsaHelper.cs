/*
 * Encrypts and decrypts text with RSA, turning UTF-8 text into OAEP-padded ciphertext carried as
 * Base64 and back. Every call rebuilds one static provider shared by all instances and loads the
 * given key XML into it, so no key is kept between calls.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using PelmeTro;

namespace PelmeTro {
    internal class RsaHelper {
        private static RSACryptoServiceProvider provider;

        /// <summary>
        /// Tries a 384-bit key without prompting; if that throws, it retries with the machine key
        /// store flag, which replaces NoPrompt, and rethrows a second failure.
        /// </summary>
        internal void InitializeProvider() {
            CspParameters parameters = new CspParameters(1);
            parameters.Flags = CspProviderFlags.NoPrompt;
            parameters.ProviderName = "Microsoft Strong Cryptographic Provider";
            try {
                provider = new RSACryptoServiceProvider(384, parameters);
            } catch (Exception) {
                try {
                    parameters.Flags = CspProviderFlags.UseMachineKeyStore;
                    provider = new RSACryptoServiceProvider(384, parameters);
                } catch (Exception ex) {
                    throw ex;
                }
            }
        }

        internal string EncryptText(string plainText, string publicKeyXml) {
            InitializeProvider();
            provider.FromXmlString(publicKeyXml);
            byte[] plainBytes = UnicodeEncoding.UTF8.GetBytes(plainText);
            byte[] encrypted = provider.Encrypt(plainBytes, true);
            return Convert.ToBase64String(encrypted);
        }

        internal void ReleaseResources() {
        }

        /// <summary>
        /// Needs XML holding the private key, and the text must be Base64 produced by EncryptText.
        /// </summary>
        internal string DecryptText(string encryptedText, string privateKeyXml) {
            InitializeProvider();
            provider.FromXmlString(privateKeyXml);
            byte[] encryptedBytes = Convert.FromBase64String(encryptedText);
            byte[] plainBytes = provider.Decrypt(encryptedBytes, true);
            return UnicodeEncoding.UTF8.GetString(plainBytes);
        }

        /// <summary>
        /// If no resource named WindowsFormsApplication1.Resources plus the given name exists, the
        /// null stream makes the StreamReader constructor throw.
        /// </summary>
        internal string ReadEmbeddedResource(string resourceName) {
            string rootNamespace = "WindowsFormsApplication1";
            StreamReader reader = new StreamReader(this.GetType().Assembly.GetManifestResourceStream(rootNamespace + ".Resources." + resourceName));
            string text = reader.ReadToEnd();
            reader.Close();
            return text;
        }
    }
}
