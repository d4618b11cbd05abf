using System;
using System.IO;

namespace RCTConsole.Tests
{
    /// <summary>A fresh temporary folder per test, removed afterwards.</summary>
    public sealed class TestFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rct-tests-" + Guid.NewGuid().ToString("N"));

        public TestFolder() { Directory.CreateDirectory(Path); }

        public string File(string name, string content = null)
        {
            string p = System.IO.Path.Combine(Path, name);
            if (content != null) System.IO.File.WriteAllText(p, content);
            return p;
        }

        public void Dispose() { try { Directory.Delete(Path, true); } catch (IOException) { } }
    }

    /// <summary>The checkout the tests were built from (it holds the parts' config folders).</summary>
    public static class Repo
    {
        public static readonly string Root = Find(AppDomain.CurrentDomain.BaseDirectory);

        static string Find(string dir) => Directory.Exists(System.IO.Path.Combine(dir, "WinSD9")) ? dir : Find(System.IO.Path.GetDirectoryName(dir));
    }
}
