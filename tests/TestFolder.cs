using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

// The window and language tests share SetupLanguage.Current, and every test points the account's
// app folder at its own temporary folder, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A temporary folder for one test, which also stands in as the account's local application data
/// folder (XDG_DATA_HOME under Mono), and is removed afterwards.
/// </summary>
public abstract class TestFolder : IDisposable
{
    internal readonly string Folder = Path.Combine(Path.GetTempPath(), "garrotix-test-" + Guid.NewGuid().ToString("N"));
    internal string Selrizo { get { return Path.Combine(Folder, "home", "SELRIZO"); } }

    protected TestFolder()
    {
        Directory.CreateDirectory(Folder);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "home"));
    }

    public virtual void Dispose() { Directory.Delete(Folder, true); }

    /// <summary>
    /// A zip whose entries hold their own names as content.
    /// </summary>
    internal static byte[] Zip(params string[] names)
    {
        var output = new MemoryStream();
        using (var archive = new ZipArchive(output, ZipArchiveMode.Create, true))
            foreach (string name in names)
                using (var writer = new StreamWriter(archive.CreateEntry(name).Open())) if (!name.EndsWith("/")) writer.Write(name);
        return output.ToArray();
    }

    /// <summary>
    /// Asserts that the app folder holds no stage, download or cache: only versions, with nothing
    /// but the given installed versions in it.
    /// </summary>
    internal void AssertOnlyInstalled(params string[] versions)
    {
        Assert.Equal(new[] { "versions" }, Directory.GetFileSystemEntries(Selrizo).Select(Path.GetFileName));
        Assert.Equal(versions, Directory.GetFileSystemEntries(Path.Combine(Selrizo, "versions")).Select(Path.GetFileName));
    }
}
