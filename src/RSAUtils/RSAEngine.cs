/*
 * Encrypts and decrypts UTF-8 text with RSA keys given as XML strings, passing the ciphertext
 * around as Base64. Before importing its key, each encrypt or decrypt call first rebuilds the
 * shared provider through AssignParameter. LoadKey reads such a key string from an embedded
 * resource.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace RSAUtils
{
    class RSAEngine
    {
        /// <summary>
        /// Static, so all instances share one provider, and each AssignParameter call replaces it
        /// for every instance.
        /// </summary>
        private static RSACryptoServiceProvider m_rsaProvider;

        internal void AssignParameter()
        {
            CspParameters csp = new CspParameters(1);
            csp.Flags = CspProviderFlags.NoPrompt;
            csp.ProviderName = "Microsoft Strong Cryptographic Provider";
            try
            {
                // If this throws, the catch retries with the machine key store flag. The 384-bit
                // key created here is replaced once a key is imported from XML.
                m_rsaProvider = new RSACryptoServiceProvider(384, csp);
            }
            catch(Exception)
            {
                //try to load the cypto service in such a way that it requires no SPECIAL permissions...
                try
                {
                    csp.Flags = CspProviderFlags.UseMachineKeyStore;
                    m_rsaProvider = new RSACryptoServiceProvider(384, csp);
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
        }

        //Data: Plain to pass into encryption engine
        //PublicOnly Key: XML File containing the public key to encrypt secretkey with.

        internal string EncryptData(string strData2Encrypt, string strPublicOnlyKeyXML)
        {
            AssignParameter();
            m_rsaProvider.FromXmlString(strPublicOnlyKeyXML);
            byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(strData2Encrypt);
            // Passing true selects OAEP padding, so DecryptData must also pass true.
            byte[] encryptedBytes = m_rsaProvider.Encrypt(plainBytes, true);
            return Convert.ToBase64String(encryptedBytes);
        }

        internal void AssignNewKey()
        {
        }

        internal string DecryptData(string strData2Decrypt, string publicPrivateKeyXML)
        {
            AssignParameter();
            m_rsaProvider.FromXmlString(publicPrivateKeyXML);
            byte[] encryptedBytes = Convert.FromBase64String(strData2Decrypt);
            byte[] decryptedBytes = m_rsaProvider.Decrypt(encryptedBytes, true);
            return System.Text.Encoding.UTF8.GetString(decryptedBytes);
        }


        internal string LoadKey(string KeyResName)
        {
            string nameSpace = "WindowsFormsApplication1";
            // For KeyResName "public.xml" this opens
            // "WindowsFormsApplication1.Resources.public.xml".
            StreamReader s = new StreamReader(this.GetType().Assembly.GetManifestResourceStream(nameSpace + ".Resources."+KeyResName));
            string keyContent = s.ReadToEnd();
            s.Close();
            return keyContent;
        }

    }
}
