using System;
using Xunit;

namespace Pelmetro.Tests
{
    public class CredMgrTests
    {
        [Fact]
        public void StoresAndReadsBackASecret()
        {
            using (new TestEnv())
            {
                Assert.Equal(0, CredMgr.CredMgrUtils.WriteCred("Pelmetro_user@example.com", "x123456789secret"));
                Assert.Equal("x123456789secret", CredMgr.CredMgrUtils.ReadCred("Pelmetro_user@example.com"));
                Assert.Equal(0, CredMgr.CredMgrUtils.WriteCred("Pelmetro_user@example.com", "grüße€123"));
                Assert.Equal("grüße€123", CredMgr.CredMgrUtils.ReadCred("Pelmetro_user@example.com"));

                var e = Assert.ThrowsAny<Exception>(() => CredMgr.CredMgrUtils.ReadCred("Pelmetro_nobody@example.com"));
                Assert.Contains("1168", e.Message);
            }
        }
    }
}
