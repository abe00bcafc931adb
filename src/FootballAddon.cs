/*
 * Installs the bundled football add-on into a staged launcher folder. InstallAsync supplies the
 * embedded archive and the pinned values to InstallFromStreamAsync. That method copies the stream
 * to a uniquely named temporary zip while counting and hashing it, checks every entry before
 * extracting, and reads the manifest. It then matches the current launcher files to a supported
 * variant, runs the bundled apply script through a replaceable updater delegate, and hashes the
 * outputs. Reparse-point checks guard the paths it writes or deletes, and a finally block removes
 * the temporary zip and the extraction folder whether the steps succeed or fail.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

internal static class FootballAddon
{
    /// <summary>
    /// Must equal the resource name compiled into the assembly; if it does not, the stream is null
    /// and installation stops.
    /// </summary>
    internal const string ResourceName = "Garrotix.FootballUpdate.zip";
    /// <summary>
    /// Upper bound for the pinned archive size. The copy loop separately enforces the exact pinned
    /// size.
    /// </summary>
    internal const long MaxAddonBytes = 64L * 1024 * 1024;
    /// <summary>
    /// Caps each single extracted entry and also the sum of all declared entry lengths, both
    /// checked before anything is written.
    /// </summary>
    internal const long MaxExpandedBytes = 128L * 1024 * 1024;
    /// <summary>
    /// Limits both the manifest file length and the serializer's JSON length.
    /// </summary>
    const int MaxManifestBytes = 4 * 1024 * 1024;
    /// <summary>
    /// Lets callers replace the process launch, for example with a stub that returns 0. Any nonzero
    /// result is treated as failure.
    /// </summary>
    internal delegate Task<int> RunUpdater(string executable, string script, string stage, CancellationToken token);

    internal static async Task InstallAsync(string stage, string cache, IProgress<InstallProgress> progress, CancellationToken token)
    {
        // Pins are checked before the resource is opened, so malformed pins fail the same way
        // whether or not the resource exists.
        ValidatePins(BuildPins.FootballVersion, BuildPins.FootballSha256, BuildPins.FootballSizeBytes);
        var assembly = Assembly.GetExecutingAssembly();
        using (var resource = assembly.GetManifestResourceStream(ResourceName))
        {
            if (resource == null) throw new InvalidDataException("축구 게임 구성 파일이 없는 설치본입니다. 최신 설치 파일을 다시 받아 주세요.");
            await InstallFromStreamAsync(stage, cache, resource, BuildPins.FootballVersion, BuildPins.FootballSha256, BuildPins.FootballSizeBytes, progress, token, ExecuteUpdater).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Requires a three-part numeric version such as 1.9.3, exactly 64 lowercase hex digits, and a
    /// size from 1 to MaxAddonBytes. A null version or hash is treated as empty and fails.
    /// Uppercase hex also fails, which matters because Hex always produces lowercase.
    /// </summary>
    internal static void ValidatePins(string version, string hash, long size)
    {
        if (!Regex.IsMatch(version ?? "", @"\A[0-9]+\.[0-9]+\.[0-9]+\z") ||
            !Regex.IsMatch(hash ?? "", @"\A[0-9a-f]{64}\z") ||
            size <= 0 || size > MaxAddonBytes)
            throw new InvalidDataException("축구 게임의 확인된 설치 정보가 없습니다. 최신 설치 파일을 다시 받아 주세요.");
    }

    internal static async Task InstallFromStreamAsync(string stage, string cache, Stream resource, string version, string hash, long size,
        IProgress<InstallProgress> progress, CancellationToken token, RunUpdater run)
    {
        ValidatePins(version, hash, size);
        // The stage must pass ValidateStage. The cache path is only normalized and checked for
        // reparse points.
        string stageFull = ValidateStage(stage), cacheFull = Path.GetFullPath(cache);
        AssertNoReparse(cacheFull);
        if (!Directory.Exists(cacheFull)) throw new DirectoryNotFoundException("설치 임시 폴더가 없습니다.");
        // A fresh GUID name together with FileMode.CreateNew means the copy never overwrites an
        // existing file.
        string temporaryZip = Path.Combine(cacheFull, "football-" + Guid.NewGuid().ToString("N") + ".zip");
        string extracted = Path.Combine(stageFull, ".football-update");
        // This check runs before the try block, so a leftover folder is reported rather than
        // deleted by the recursive cleanup below.
        if (Directory.Exists(extracted) || File.Exists(extracted)) throw new IOException("축구 설치 임시 경로가 이미 있습니다. 다시 설치하세요.");
        token.ThrowIfCancellationRequested();
        try
        {
            progress.Report(new InstallProgress(97, "축구 게임을 준비하는 중…", "설치 파일에 포함된 축구 게임을 확인하고 있습니다."));
            using (var file = new FileStream(temporaryZip, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None))
            {
                byte[] buffer = new byte[1024 * 1024];
                long received = 0; int count;
                using (var sha = SHA256.Create())
                {
                    while ((count = await resource.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                    {
                        // Checked before writing, so an oversized stream stops at the first excess
                        // chunk. With size 100 and 90 bytes received, a 20-byte read throws
                        // because 20 > 10.
                        if (count > size - received) throw new InvalidDataException("축구 게임 구성 파일의 크기가 일치하지 않습니다.");
                        await file.WriteAsync(buffer, 0, count, token).ConfigureAwait(false);
                        sha.TransformBlock(buffer, 0, count, buffer, 0); received += count;
                    }
                    sha.TransformFinalBlock(new byte[0], 0, 0);
                    // A short stream fails on length and altered content fails on hash. Both
                    // comparisons must pass.
                    if (received != size || Hex(sha.Hash) != hash) throw new InvalidDataException("축구 게임 구성 파일 검증에 실패했습니다. 설치를 중단했습니다.");
                }
                // Parsing from the same handle, opened with FileShare.None, means the archive that
                // is read is the one that was hashed.
                await file.FlushAsync(token).ConfigureAwait(false); file.Position = 0;
                // leaveOpen is true because the outer using owns the file handle.
                using (var archive = new ZipArchive(file, ZipArchiveMode.Read, true))
                {
                    string root = ExtractVerifiedArchive(archive, extracted, version, token);
                    var manifest = ParseManifest(Path.Combine(root, "update-manifest.json"));
                    if (StringValue(manifest, "version") != version) throw new InvalidDataException("축구 게임 버전이 설치 정보와 다릅니다.");
                    string executable = Path.Combine(stageFull, "SELRIZO.exe"), appPath = Path.Combine(stageFull, "resources", "app.asar");
                    // These hashes select the manifest variant. FileHash throws if either launcher
                    // file is missing.
                    string appHash = FileHash(appPath), executableHash = FileHash(executable);
                    var game = ObjectValue(manifest, "game");
                    string gameHash = HashValue(game, "sha256");
                    if (StringValue(game, "file") != "payload/football.asar") throw new InvalidDataException("축구 게임 파일 정보가 올바르지 않습니다.");
                    // Yields the hash the launcher archive must have after the apply script runs.
                    string expectedAppHash = FindUpdatedHash(manifest, appHash, executableHash);
                    string script = Path.Combine(root, "apply-football-update.cjs");
                    if (!File.Exists(script) || !File.Exists(Path.Combine(root, "asar-delta.cjs"))) throw new InvalidDataException("축구 게임 적용 도구가 없습니다.");
                    token.ThrowIfCancellationRequested();
                    if (await run(executable, script, stageFull, token).ConfigureAwait(false) != 0)
                        throw new InvalidDataException("축구 게임 적용을 완료하지 못해 설치를 중단했습니다. 기존 설치본은 유지됩니다.");
                    token.ThrowIfCancellationRequested();
                    string outputGame = Path.Combine(stageFull, "resources", "football-idle", version, "resources", "app.asar");
                    // Both outputs must exist. The launcher archive must equal the variant's
                    // updatedSHA256, and the game archive in the versioned folder must equal the
                    // manifest's game hash.
                    if (!File.Exists(appPath) || !File.Exists(outputGame) || FileHash(appPath) != expectedAppHash || FileHash(outputGame) != gameHash)
                        throw new InvalidDataException("설치된 축구 게임의 최종 확인에 실패했습니다. 기존 설치본은 유지됩니다.");
                    progress.Report(new InstallProgress(98, "축구 게임 확인 완료", "런처와 축구 게임을 모두 확인했습니다."));
                }
            }
        }
        finally
        {
            // The stage and reparse status are checked again just before deletion, so the
            // recursive delete does not follow a link that appeared during the run.
            if (File.Exists(temporaryZip)) { AssertNoReparse(temporaryZip); File.Delete(temporaryZip); }
            if (Directory.Exists(extracted)) { ValidateStage(stageFull); AssertNoReparse(extracted); Directory.Delete(extracted, true); }
        }
    }

    /// <summary>
    /// A first pass validates every entry without creating anything, and a second pass extracts.
    /// Returns the folder named by the version prefix.
    /// </summary>
    internal static string ExtractVerifiedArchive(ZipArchive archive, string extracted, string version, CancellationToken token)
    {
        // Every entry must sit under this top folder, which is built from the version.
        string prefix = "GARROTIX-Football-" + version + "-Update/";
        // An empty archive, or one with more than 10000 entries, is rejected up front.
        if (archive.Entries.Count == 0 || archive.Entries.Count > 10000) throw new InvalidDataException("축구 게임 압축 파일의 항목 수가 올바르지 않습니다.");
        string parent = Path.GetFullPath(extracted).TrimEnd(Path.DirectorySeparatorChar), childPrefix = parent + Path.DirectorySeparatorChar;
        var paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase); long total = 0;
        foreach (var entry in archive.Entries)
        {
            // Zip directory entries are marked by a trailing slash.
            bool directory = entry.FullName.EndsWith("/", StringComparison.Ordinal);
            string relative = SecureInstaller.ValidateRelativePath(entry.FullName, directory);
            // The upper 16 bits hold a Unix mode. Accepted types are no type, a directory type for
            // directory entries, or a regular-file type for file entries, so entries with any
            // other type are refused.
            int type = (entry.ExternalAttributes >> 16) & 0xF000;
            // paths ignores case, so entries "a.txt" and "A.TXT" count as duplicates and are
            // rejected.
            if ((type != 0 && type != (directory ? 0x4000 : 0x8000)) || (entry.ExternalAttributes & 0x0400) != 0 ||
                (directory && entry.Length != 0) ||
                !(relative + (directory ? "/" : "")).StartsWith(prefix, StringComparison.Ordinal) ||
                !paths.Add(relative))
                throw new InvalidDataException("축구 게임 압축 경로가 올바르지 않습니다.");
            string full = Path.GetFullPath(Path.Combine(extracted, relative.Replace('/', Path.DirectorySeparatorChar)));
            // The resolved path must stay inside the extraction folder and be at most 240
            // characters long.
            if (!full.StartsWith(childPrefix, StringComparison.OrdinalIgnoreCase) || full.Length > 240 || entry.Length < 0 || entry.Length > MaxExpandedBytes) throw new InvalidDataException("축구 게임 파일 경로 또는 크기가 올바르지 않습니다.");
            // checked throws OverflowException on overflow. Exceeding the limit stops the install
            // before any file is created.
            total = checked(total + entry.Length); if (total > MaxExpandedBytes) throw new InvalidDataException("축구 게임 압축 크기가 너무 큽니다.");
        }
        Directory.CreateDirectory(extracted); AssertNoReparse(extracted);
        foreach (var entry in archive.Entries)
        {
            token.ThrowIfCancellationRequested();
            string full = Path.GetFullPath(Path.Combine(extracted, entry.FullName.Replace('/', Path.DirectorySeparatorChar)));
            if (entry.FullName.EndsWith("/", StringComparison.Ordinal)) { Directory.CreateDirectory(full); AssertNoReparse(full); continue; }
            // AssertNoReparse walks every ancestor of the target. CreateNew fails if the file
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(full)); AssertNoReparse(full);
            using (var input = entry.Open()) using (var output = new FileStream(full, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                byte[] buffer = new byte[1024 * 1024]; int count; long written = 0;
                // Bytes beyond the declared entry length throw at once. The check after the loop
                // catches output that is shorter than declared.
                while ((count = input.Read(buffer, 0, buffer.Length)) > 0) { token.ThrowIfCancellationRequested(); written += count; if (written > entry.Length) throw new InvalidDataException("축구 게임의 압축을 완전히 확인하지 못했습니다."); output.Write(buffer, 0, count); }
                if (written != entry.Length) throw new InvalidDataException("축구 게임 파일의 압축이 불완전합니다.");
            }
        }
        return Path.Combine(extracted, prefix.TrimEnd('/'));
    }

    /// <summary>
    /// Runs the script through the launcher executable, polling for exit while watching
    /// cancellation and a two-minute limit.
    /// </summary>
    internal static async Task<int> ExecuteUpdater(string executable, string script, string stage, CancellationToken token)
    {
        var startInfo = new ProcessStartInfo(executable) { Arguments = Quote(script) + " " + Quote(stage), WorkingDirectory = stage, UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true };
        // This Electron setting makes the executable run the script as plain Node.js instead of
        // opening the app.
        startInfo.EnvironmentVariables["ELECTRON_RUN_AS_NODE"] = "1";
        using (var process = Process.Start(startInfo))
        {
            if (process == null) throw new IOException("축구 게임 적용 도구를 시작하지 못했습니다.");
            // Both pipes are drained concurrently so the child cannot block on a full output
            // buffer.
            var stdout = process.StandardOutput.ReadToEndAsync(); var stderr = process.StandardError.ReadToEndAsync();
            var timer = Stopwatch.StartNew();
            try
            {
                // Each cycle waits up to 100 ms for exit, then checks cancellation and elapsed
                // time, then delays 20 ms.
                while (!process.WaitForExit(100)) { token.ThrowIfCancellationRequested(); if (timer.Elapsed > TimeSpan.FromMinutes(2)) throw new IOException("축구 게임 적용 시간이 초과되었습니다."); await Task.Delay(20, token).ConfigureAwait(false); }
                await Task.WhenAll(stdout, stderr).ConfigureAwait(false); return process.ExitCode;
            }
            catch { try { if (!process.HasExited) process.Kill(); } catch (InvalidOperationException) { } throw; }
        }
    }
    /// <summary>
    /// Rejects quotes and relative paths, because each path is wrapped in quotes inside a single
    /// argument string.
    /// </summary>
    static string Quote(string path) { if (path.IndexOf('"') >= 0 || !Path.IsPathRooted(path)) throw new InvalidDataException("설치 경로가 올바르지 않습니다." ); return "\"" + path + "\""; }
    /// <summary>
    /// Accepts only an existing folder named .staging- followed by 32 hex digits. Its parent must
    /// be named versions and its grandparent must carry the launcher's folder name.
    /// </summary>
    static string ValidateStage(string stage) { string full = Path.GetFullPath(stage).TrimEnd(Path.DirectorySeparatorChar), parent = Path.GetDirectoryName(full); if (!Regex.IsMatch(Path.GetFileName(full), @"\A\.staging-[0-9a-f]{32}\z") || !string.Equals(Path.GetFileName(parent), "versions", StringComparison.OrdinalIgnoreCase) || !string.Equals(Path.GetFileName(Path.GetDirectoryName(parent)), "SELRIZO", StringComparison.OrdinalIgnoreCase) || !Directory.Exists(full)) throw new InvalidDataException("축구 게임은 이번 설치의 임시 폴더에만 적용할 수 있습니다."); AssertNoReparse(full); return full; }
    /// <summary>
    /// Checks the path and every ancestor up to the root, so a link anywhere along the path is
    /// refused.
    /// </summary>
    static void AssertNoReparse(string path) { string current = Path.GetFullPath(path); while (!string.IsNullOrEmpty(current)) { if ((File.Exists(current) || Directory.Exists(current)) && (File.GetAttributes(current) & FileAttributes.ReparsePoint) != 0) throw new IOException("연결된 설치 경로에는 파일을 저장할 수 없습니다."); current = Path.GetDirectoryName(current); } }
    /// <summary>
    /// Decoding is strict UTF-8, so invalid bytes throw. A top-level value that is not an object is
    /// rejected.
    /// </summary>
    static Dictionary<string, object> ParseManifest(string path) { if (!File.Exists(path) || new FileInfo(path).Length > MaxManifestBytes) throw new InvalidDataException("축구 게임 설치 정보가 없습니다."); return new JavaScriptSerializer { MaxJsonLength = MaxManifestBytes, RecursionLimit = 32 }.DeserializeObject(File.ReadAllText(path, new UTF8Encoding(false, true))) as Dictionary<string, object> ?? throw new InvalidDataException("축구 게임 설치 정보가 올바르지 않습니다."); }
    /// <summary>
    /// The first variant whose original and executable hashes both match is used. If none match,
    /// the launcher version is unsupported.
    /// </summary>
    static string FindUpdatedHash(Dictionary<string, object> manifest, string original, string executable) { object value; if (!manifest.TryGetValue("variants", out value) || !(value is object[])) throw new InvalidDataException("지원 런처 정보가 없습니다."); foreach (object item in (object[])value) { var variant = item as Dictionary<string, object>; if (variant != null && HashValue(variant, "originalSHA256") == original && HashValue(variant, "executableSHA256") == executable) return HashValue(variant, "updatedSHA256"); } throw new InvalidDataException("설치본에 포함된 런처는 이 축구 게임 버전을 지원하지 않습니다."); }
    static Dictionary<string, object> ObjectValue(Dictionary<string, object> map, string key) { object value; if (!map.TryGetValue(key, out value) || !(value is Dictionary<string, object>)) throw new InvalidDataException("축구 게임 정보가 올바르지 않습니다."); return (Dictionary<string, object>)value; }
    /// <summary>
    /// Accepts only string values of at most 4096 characters.
    /// </summary>
    static string StringValue(Dictionary<string, object> map, string key) { object value; if (!map.TryGetValue(key, out value) || !(value is string) || ((string)value).Length > 4096) throw new InvalidDataException("축구 게임 정보가 올바르지 않습니다."); return (string)value; }
    /// <summary>
    /// Accepts only lowercase 64-digit hex, matching the output of Hex.
    /// </summary>
    static string HashValue(Dictionary<string, object> map, string key) { string value = StringValue(map, key); if (!Regex.IsMatch(value, @"\A[0-9a-f]{64}\z")) throw new InvalidDataException("축구 게임 검증 정보가 올바르지 않습니다."); return value; }
    static string FileHash(string path) { AssertNoReparse(path); using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) using (var sha = SHA256.Create()) return Hex(sha.ComputeHash(file)); }
    /// <summary>
    /// BitConverter gives "AB-CD"; removing dashes and lowering the case gives "abcd".
    /// </summary>
    internal static string Hex(byte[] bytes) { return BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant(); }
}
