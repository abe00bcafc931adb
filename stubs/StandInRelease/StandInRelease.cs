/*
 * Stand-in for the real release, which can't be had here and which BuildPins can only ever match.
 * Make builds, from scratch into a folder of its own, the launcher package (the stand-in
 * SELRIZO.exe and a resources/app.asar), its manifest and the football update archive, and gives
 * the pins that match them. The asar archives are written here independently of the update's
 * scripts, so the variant's updated hash is known before the scripts ever run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

internal sealed class StandInRelease
{
    internal const string FootballVersion = "1.9.3";
    /// <summary>
    /// The launcher package's pins, with its address on the server.
    /// </summary>
    internal Release Pins;
    internal string ManifestUrl;
    internal string FootballArchive;
    internal string FootballSha256;
    internal long FootballSize;

    /// <summary>
    /// Writes windows.json and launcher.zip, which baseUrl serves from folder, and the football
    /// update archive beside them.
    /// </summary>
    internal static StandInRelease Make(string folder, string baseUrl)
    {
        string here = Path.GetDirectoryName(new Uri(typeof(StandInRelease).Assembly.CodeBase).LocalPath), work = Path.Combine(folder, "build");
        string football = Path.Combine(work, "GARROTIX-Football-" + FootballVersion + "-Update"), launcher = Path.Combine(work, "launcher");
        Directory.CreateDirectory(Path.Combine(football, "payload")); Directory.CreateDirectory(Path.Combine(launcher, "resources"));
        var app = new Dictionary<string, byte[]> { { "package.json", Encoding.UTF8.GetBytes("{\"name\":\"selrizo-stand-in\",\"main\":\"index.js\"}") }, { "index.js", Encoding.UTF8.GetBytes("console.log('SELRIZO stand-in');\n") } };
        byte[] original = Asar(app), game = Asar(new Dictionary<string, byte[]> { { "index.js", Encoding.UTF8.GetBytes("console.log('Football Idle stand-in " + FootballVersion + "');\n") } });
        // What the apply script adds: football.json pointing at the game's versioned folder.
        app.Add("football.json", Encoding.UTF8.GetBytes("{\"version\":\"" + FootballVersion + "\",\"game\":\"football-idle/" + FootballVersion + "/resources/app.asar\"}"));
        File.Copy(Path.Combine(here, "SELRIZO.exe"), Path.Combine(launcher, "SELRIZO.exe"));
        File.WriteAllBytes(Path.Combine(launcher, "resources", "app.asar"), original);
        File.WriteAllBytes(Path.Combine(football, "payload", "football.asar"), game);
        foreach (string script in Directory.GetFiles(Path.Combine(here, "GARROTIX-Football-" + FootballVersion + "-Update"), "*.cjs")) File.Copy(script, Path.Combine(football, Path.GetFileName(script)));
        var manifest = new Dictionary<string, object> {
            { "version", FootballVersion },
            { "game", new Dictionary<string, object> { { "file", "payload/football.asar" }, { "sha256", Hash(game) } } },
            { "variants", new[] { new Dictionary<string, object> { { "originalSHA256", Hash(original) }, { "executableSHA256", Hash(File.ReadAllBytes(Path.Combine(launcher, "SELRIZO.exe"))) }, { "updatedSHA256", Hash(Asar(app)) } } } } };
        File.WriteAllText(Path.Combine(football, "update-manifest.json"), new JavaScriptSerializer().Serialize(manifest));
        var release = new StandInRelease { ManifestUrl = baseUrl + "windows.json", FootballArchive = Path.Combine(folder, "GARROTIX-Football-" + FootballVersion + "-Update.zip") };
        ZipFile.CreateFromDirectory(football, release.FootballArchive, CompressionLevel.Optimal, true);
        ZipFile.CreateFromDirectory(launcher, Path.Combine(folder, "launcher.zip"));
        byte[] package = File.ReadAllBytes(Path.Combine(folder, "launcher.zip")), archive = File.ReadAllBytes(release.FootballArchive);
        release.Pins = new Release { Version = "0.0.0-stand-in", PackageUrl = new Uri(baseUrl + "launcher.zip"), Sha256 = Hash(package), SizeBytes = package.Length, EntryPoint = "SELRIZO.exe" };
        release.FootballSha256 = Hash(archive); release.FootballSize = archive.Length;
        WriteManifest(folder, release.Pins);
        return release;
    }

    /// <summary>
    /// Writes the windows.json that announces pins.
    /// </summary>
    internal static void WriteManifest(string folder, Release pins)
    {
        File.WriteAllText(Path.Combine(folder, "windows.json"), new JavaScriptSerializer().Serialize(new Dictionary<string, object> {
            { "version", pins.Version }, { "packageUrl", pins.PackageUrl.AbsoluteUri }, { "sha256", pins.Sha256 }, { "sizeBytes", pins.SizeBytes }, { "entryPoint", pins.EntryPoint } }));
    }

    /// <summary>
    /// The add-on step of the stand-in run: the football add-on installed from the stand-in
    /// archive with the program's own updater.
    /// </summary>
    internal async Task InstallFootballAsync(string stage, string cache, IProgress<InstallProgress> progress, CancellationToken token)
    {
        using (var archive = File.OpenRead(FootballArchive))
            await FootballAddon.InstallFromStreamAsync(stage, cache, archive, FootballVersion, FootballSha256, FootballSize, progress, token, FootballAddon.ExecuteUpdater).ConfigureAwait(false);
    }

    /// <summary>
    /// An asar archive of top-level files: a pickled header (its size, then the JSON's length and
    /// the JSON padded to four bytes) followed by the file bodies in order.
    /// </summary>
    internal static byte[] Asar(Dictionary<string, byte[]> files)
    {
        var header = new StringBuilder(); long offset = 0;
        foreach (var file in files) { header.Append(header.Length == 0 ? "\"" : ",\"").Append(file.Key).Append("\":{\"size\":").Append(file.Value.Length).Append(",\"offset\":\"").Append(offset).Append("\"}"); offset += file.Value.Length; }
        byte[] json = Encoding.UTF8.GetBytes("{\"files\":{" + header + "}}");
        int padded = (json.Length + 3) & ~3;
        var output = new MemoryStream();
        var writer = new BinaryWriter(output);
        writer.Write(4); writer.Write(8 + padded); writer.Write(4 + padded); writer.Write(json.Length); writer.Write(json); writer.Write(new byte[padded - json.Length]);
        foreach (var file in files) writer.Write(file.Value);
        return output.ToArray();
    }

    internal static string Hash(byte[] bytes) { using (var sha = SHA256.Create()) return FootballAddon.Hex(sha.ComputeHash(bytes)); }
}
