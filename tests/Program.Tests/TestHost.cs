using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>Each test starts on a fresh player: the host's state reset, its folders in a new temporary directory.</summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly string Root;
        protected readonly string Temp;

        protected HostTest()
        {
            Host.Reset();
            Root = FindRoot();
            Temp = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
            Host.SetFolders(Path.Combine(Temp, "persistent"), Path.Combine(Temp, "streaming"), Path.Combine(Temp, "data"));
            Host.SetScreen(1920, 1080);
            Host.AssetRoots.Clear();
            foreach (string part in Directory.GetDirectories(Root, "00*")) Host.AssetRoots.Add(Path.Combine(part, "src"));
        }

        private static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Program.csproj"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public virtual void Dispose()
        {
            Host.Reset();
            try
            {
                Directory.Delete(Temp, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
