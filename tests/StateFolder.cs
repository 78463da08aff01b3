using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Points the stand-ins (LCM_STATE_DIR) at a fresh folder for one test; the stand-ins read the
    /// variable on every call. Mono reads MONO_REGISTRY_PATH once, so the whole run shares one
    /// registry folder of its own.
    /// </summary>
    public sealed class StateFolder : IDisposable
    {
        public readonly string Path;

        static StateFolder()
        {
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH",
                    System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lcm-test-registry-" + Guid.NewGuid().ToString("N")));
        }

        public StateFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lcm-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Environment.SetEnvironmentVariable("LCM_STATE_DIR", Path);
        }

        public string File(string name) { return System.IO.Path.Combine(Path, name); }

        public void Write(string name, string text) { System.IO.File.WriteAllText(File(name), text); }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
