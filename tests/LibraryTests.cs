using System;
using System.IO;
using System.Security.Cryptography;
using AppSettings;
using Xunit;

namespace Pelmetro.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void SettingsFirstLoadMakesFoldersThenSaveAndLoadRoundTrip()
        {
            using (var env = new TestEnv())
            {
                // a first run has no settings file: the load throws and falls back to defaults
                Assert.Throws<Exception>(() => AppSettingsC.Instance.LoadSettings());
                string data = Path.Combine(env.Home, ".config", "Pelmetro");
                Assert.True(Directory.Exists(Path.Combine(data, "setup", "OriginalsBackup")));

                AppSettingsC.Instance.SaveUserName("bob@example.com");
                AppSettingsC.Instance.SearchMax = 123;
                AppSettingsC.Instance.DoSerialization();
                Assert.True(File.Exists(Path.Combine(data, "bob@example.com", "appsettings.xml")));

                AppSettingsC.Instance.SearchMax = 5;
                AppSettingsC.Instance.LoadSettings();
                Assert.Equal(123, AppSettingsC.Instance.SearchMax);
                Assert.Equal("bob@example.com", AppSettingsC.Instance.GUserName);

                // reset keeps the account but not the other values
                AppSettingsC.Instance.ResetToDefaults();
                Assert.NotEqual(123, AppSettingsC.Instance.SearchMax);
                Assert.Equal("bob@example.com", AppSettingsC.Instance.GUserName);
            }
        }

        [Fact]
        public void AesFileRoundTripAndWrongPassword()
        {
            using (var env = new TestEnv())
            {
                string plain = Path.Combine(env.Home, "plain.txt"), enc = plain + ".aes", back = plain + ".back";
                File.WriteAllText(plain, "two-way sync of My Google Docs");
                var aes = new AESCryptoLib.AESUtils("right password", "0123456789abcdef", "salt");
                aes.EncryptFile(plain, enc);
                aes.AddHMACtoFile(enc);
                Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(enc));

                Assert.True(new AESCryptoLib.AESUtils("right password", "0123456789abcdef", "salt").VerifyAndDecryptFile(enc, back));
                Assert.Equal("two-way sync of My Google Docs", File.ReadAllText(back));

                var ex = Assert.Throws<Exception>(() => new AESCryptoLib.AESUtils("wrong password", "0123456789abcdef", "salt").VerifyAndDecryptFile(enc, back));
                Assert.Contains("passwords do not match", ex.Message);
                Assert.Equal("two-way sync of My Google Docs", File.ReadAllText(back));
            }
        }

        [Fact]
        public void RsaEncryptsWithPublicKeyAndDecryptsWithPrivateKey()
        {
            var pair = new RSACryptoServiceProvider(1024);
            var engine = new RSAUtils.RSAEngine();
            string cipher = engine.EncryptData("licence request", pair.ToXmlString(false));
            Assert.Equal("licence request", engine.DecryptData(cipher, pair.ToXmlString(true)));
            Assert.ThrowsAny<CryptographicException>(() => { engine.DecryptData(cipher, new RSACryptoServiceProvider(1024).ToXmlString(true)); });
        }
    }
}
