using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelmetro.Tests
{
    /// <summary>A fresh lower-case HOME (with Mono's registry store inside it) for one test.</summary>
    public sealed class TestEnv : IDisposable
    {
        public readonly string Home;

        public TestEnv()
        {
            Home = Path.Combine(Path.GetTempPath(), "pelmetrotest" + Guid.NewGuid().ToString("N").Substring(0, 12));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, ".local/share"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Home, "registry"));
        }

        public void Dispose()
        {
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }
}
