/*
 * Installs the launcher into the current account's app folder. InstallAsync supplies the release
 * pinned in BuildPins, the manifest address and the bundled football add-on to the overload, which
 * does the work: it refuses a manifest that differs from the pins, downloads the package to a
 * temporary file while counting and hashing it, checks every zip entry before extracting into a
 * stage folder, runs the add-on step on the stage, writes the install info file, moves the stage
 * into place and makes the shortcuts. A finally block removes the stage and the cache folder
 * whether the steps succeed or fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

internal static class SecureInstaller
{
    /// <summary>
    /// Limits both the manifest download and the serializer's JSON length.
    /// </summary>
    const int MaxManifestBytes = 64 * 1024;
    /// <summary>
    /// An empty package, or one with more entries than this, is rejected before anything is
    /// written.
    /// </summary>
    const int MaxEntries = 20000;
    /// <summary>
    /// Caps each single extracted entry, checked before anything is written.
    /// </summary>
    internal const long MaxEntryBytes = 2L * 1024 * 1024 * 1024;
    /// <summary>
    /// Caps the sum of all declared entry lengths, checked before anything is written.
    /// </summary>
    internal const long MaxExpandedBytes = 4L * 1024 * 1024 * 1024;
    /// <summary>
    /// Windows forbids these characters in file and folder names.
    /// </summary>
    static readonly Regex ForbiddenCharacters = new Regex(@"[<>:""|?*\x00-\x1f]");
    /// <summary>
    /// Windows reserves these device names, with or without an extension, in any case.
    /// </summary>
    static readonly Regex ReservedName = new Regex(@"\A(CON|PRN|AUX|NUL|COM[1-9]|LPT[1-9])(\.|\z)", RegexOptions.IgnoreCase);
    /// <summary>
    /// The step run on the extracted stage before it is moved into place. The real start passes
    /// FootballAddon.InstallAsync. The cache folder holds its temporary files and is removed
    /// afterwards.
    /// </summary>
    internal delegate Task AddonStep(string stage, string cache, IProgress<InstallProgress> progress, CancellationToken token);

    internal static Task<InstallResult> InstallAsync(bool desktop, IProgress<InstallProgress> progress, CancellationToken token)
    {
        var pinned = new Release { Version = BuildPins.Version, PackageUrl = new Uri(BuildPins.PackageUrl), Sha256 = BuildPins.Sha256, SizeBytes = BuildPins.SizeBytes, EntryPoint = BuildPins.EntryPoint };
        return InstallAsync(desktop, progress, token, pinned, BuildPins.ManifestUrl, FootballAddon.InstallAsync);
    }

    /// <summary>
    /// Installs pinned into SELRIZO/versions/&lt;Version&gt; in the account's local application data
    /// folder and returns its entry point. Every refusal throws before the stage is moved, so a
    /// failed or cancelled run leaves no stage, download or cache behind and leaves installed
    /// versions as they were. Shortcuts that cannot be made only set the result's warning.
    /// </summary>
    internal static async Task<InstallResult> InstallAsync(bool desktop, IProgress<InstallProgress> progress, CancellationToken token,
        Release pinned, string manifestUrl, AddonStep addon)
    {
        string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        if (String.IsNullOrEmpty(local)) throw new DirectoryNotFoundException("Windows 계정의 앱 폴더를 찾을 수 없습니다. 표준 Windows 계정에서 다시 시도해 주세요.");
        // The stage name is the one FootballAddon.ValidateStage accepts, and the same fresh GUID
        // names the cache, so two runs never share a folder.
        string id = Guid.NewGuid().ToString("N"), root = Path.Combine(Path.GetFullPath(local), "SELRIZO"), versions = Path.Combine(root, "versions");
        string stage = Path.Combine(versions, ".staging-" + id), cache = Path.Combine(root, ".cache-" + id), target = Path.Combine(versions, pinned.Version);
        try
        {
            Directory.CreateDirectory(stage); Directory.CreateDirectory(cache); AssertNoLink(stage); AssertNoLink(cache);
            progress.Report(new InstallProgress(2, "설치 정보를 확인하는 중…", "GARROTIX 서버에 안전하게 연결하고 있습니다."));
            using (var client = new HttpClient())
            using (var file = new FileStream(Path.Combine(cache, "launcher-" + id + ".zip"), FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None))
            {
                if (!SameRelease(await FetchReleaseAsync(client, manifestUrl, token).ConfigureAwait(false), pinned))
                    throw new InvalidDataException("서버의 런처 정보가 이 설치 파일과 일치하지 않습니다. GARROTIX에서 최신 설치 파일을 다시 받아 주세요.");
                await DownloadAsync(client, pinned, file, progress, token).ConfigureAwait(false);
                progress.Report(new InstallProgress(88, "다운로드 파일 확인 완료", "설치 전에 런처 파일을 확인하고 있습니다."));
                // The archive is read from the same handle, opened with FileShare.None, that was
                // hashed.
                using (var archive = new ZipArchive(file, ZipArchiveMode.Read, true))
                {
                    List<ArchiveItem> items = CheckArchive(archive, pinned.EntryPoint);
                    progress.Report(new InstallProgress(90, "GARROTIX를 설치하는 중…", "확인된 런처 파일의 압축을 풀고 있습니다."));
                    Extract(items, stage, token);
                }
            }
            await addon(stage, cache, progress, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            progress.Report(new InstallProgress(99, "설치를 마무리하는 중…", "확인된 런처를 저장하고 바로가기를 만들고 있습니다."));
            File.WriteAllText(Path.Combine(stage, InstallPolicy.InfoFileName), String.Join(Environment.NewLine, "GARROTIX " + pinned.Version, root, InstallPolicy.TermsUrl, InstallPolicy.PrivacyUrl, InstallPolicy.RemovalUrl) + Environment.NewLine, Encoding.UTF8);
            Replace(stage, target, Path.Combine(versions, ".previous-" + id));
            string executable = Path.Combine(target, pinned.EntryPoint.Replace('/', Path.DirectorySeparatorChar));
            return new InstallResult { Executable = executable, Warning = MakeShortcuts(desktop, executable) };
        }
        // HttpClient reports its own timeout as a cancellation, which must not read as the user's.
        catch (OperationCanceledException) when (!token.IsCancellationRequested) { throw new TimeoutException("다운로드 시간이 초과되었습니다. 인터넷 연결을 확인한 후 다시 시도해 주세요."); }
        finally
        {
            if (Directory.Exists(cache)) Directory.Delete(cache, true);
            if (Directory.Exists(stage)) Directory.Delete(stage, true);
        }
    }

    /// <summary>
    /// Returns name relative to the archive root, with '/' separators and no trailing '/'. Refuses
    /// an empty name, a rooted or drive-letter path, '.' or '..' segments, backslashes, characters
    /// that Windows forbids, names ending in a dot or space, and Windows reserved names.
    /// </summary>
    internal static string ValidateRelativePath(string name, bool directory)
    {
        string relative = directory && name != null && name.EndsWith("/", StringComparison.Ordinal) ? name.Substring(0, name.Length - 1) : name;
        if (String.IsNullOrEmpty(relative)) throw new InvalidDataException("런처 압축 파일의 파일 이름이 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.");
        if (relative.IndexOf('\\') >= 0 || relative.StartsWith("/", StringComparison.Ordinal) || Regex.IsMatch(relative, @"\A[A-Za-z]:"))
            throw new InvalidDataException("런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.");
        foreach (string segment in relative.Split('/'))
        {
            if (segment.Length == 0 || segment == "." || segment == "..") throw new InvalidDataException("런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.");
            if (ForbiddenCharacters.IsMatch(segment) || segment.EndsWith(".", StringComparison.Ordinal) || segment.EndsWith(" ", StringComparison.Ordinal))
                throw new InvalidDataException("런처 압축 파일에 허용되지 않은 파일 이름이 있습니다. 최신 설치 파일을 다시 받아 주세요.");
            if (ReservedName.IsMatch(segment)) throw new InvalidDataException("런처 압축 파일에 Windows 예약 이름이 있습니다. 최신 설치 파일을 다시 받아 주세요.");
        }
        return relative;
    }

    /// <summary>
    /// Reads at most MaxManifestBytes of strict UTF-8 JSON. The top-level value must be an object
    /// with string fields version, packageUrl (absolute), sha256 and entryPoint, and an integer
    /// sizeBytes.
    /// </summary>
    static async Task<Release> FetchReleaseAsync(HttpClient client, string url, CancellationToken token)
    {
        var bytes = new MemoryStream();
        using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
        {
            response.EnsureSuccessStatusCode();
            using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
            {
                byte[] buffer = new byte[8192]; int count;
                while ((count = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                {
                    if (bytes.Length + count > MaxManifestBytes) throw new InvalidDataException("설치 정보의 크기가 올바르지 않습니다. 잠시 후 다시 시도해 주세요.");
                    bytes.Write(buffer, 0, count);
                }
            }
        }
        Dictionary<string, object> map;
        // Invalid UTF-8 and invalid JSON both surface as ArgumentException.
        try { map = new JavaScriptSerializer { MaxJsonLength = MaxManifestBytes, RecursionLimit = 8 }.DeserializeObject(new UTF8Encoding(false, true).GetString(bytes.ToArray())) as Dictionary<string, object>; }
        catch (ArgumentException) { map = null; }
        if (map == null) throw new InvalidDataException("설치 정보 형식이 올바르지 않습니다. 잠시 후 다시 시도해 주세요.");
        Uri package; object size;
        if (!Uri.TryCreate(Text(map, "packageUrl"), UriKind.Absolute, out package) || !map.TryGetValue("sizeBytes", out size) || !(size is int || size is long)) throw new InvalidDataException("설치 정보의 필수 항목이 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.");
        return new Release { Version = Text(map, "version"), PackageUrl = package, Sha256 = Text(map, "sha256"), SizeBytes = Convert.ToInt64(size), EntryPoint = Text(map, "entryPoint") };
    }

    /// <summary>
    /// Copies the package into file while counting and hashing it, and leaves file at position 0.
    /// A longer stream stops at the first excess chunk, a short one fails on length and altered
    /// content fails on hash.
    /// </summary>
    static async Task DownloadAsync(HttpClient client, Release pinned, FileStream file, IProgress<InstallProgress> progress, CancellationToken token)
    {
        using (var response = await client.GetAsync(pinned.PackageUrl, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
        using (var sha = SHA256.Create())
        {
            response.EnsureSuccessStatusCode();
            using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
            {
                byte[] buffer = new byte[1024 * 1024]; long received = 0; int count, shown = -1;
                while ((count = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                {
                    if (count > pinned.SizeBytes - received) throw new InvalidDataException("다운로드 크기가 확인된 범위를 초과했습니다. 최신 설치 파일로 다시 시도해 주세요.");
                    await file.WriteAsync(buffer, 0, count, token).ConfigureAwait(false);
                    sha.TransformBlock(buffer, 0, count, buffer, 0); received += count;
                    // The bar runs from 5 to 85 during the download; a report is sent only when
                    // the percent changes.
                    int percent = 5 + (int)(80 * received / pinned.SizeBytes);
                    if (percent != shown) progress.Report(new InstallProgress(shown = percent, "런처를 다운로드하는 중…", (received >> 20) + " MB / " + (pinned.SizeBytes >> 20) + " MB"));
                }
                sha.TransformFinalBlock(new byte[0], 0, 0);
                if (received != pinned.SizeBytes) throw new InvalidDataException("다운로드 크기가 확인된 설치 정보와 다릅니다. 다시 시도해 주세요.");
                if (FootballAddon.Hex(sha.Hash) != pinned.Sha256) throw new InvalidDataException("런처 파일의 SHA-256 확인에 실패했습니다. 설치를 중단했습니다. 다시 다운로드해 주세요.");
            }
        }
        await file.FlushAsync(token).ConfigureAwait(false); file.Position = 0;
    }

    /// <summary>
    /// Checks every entry before anything is written and returns them with their relative paths.
    /// Paths are compared ignoring case, a file may not stand where another entry needs a folder,
    /// the entry point must be present as a file, and no entry may take the install info file's
    /// name.
    /// </summary>
    static List<ArchiveItem> CheckArchive(ZipArchive archive, string entryPoint)
    {
        if (archive.Entries.Count == 0 || archive.Entries.Count > MaxEntries) throw new InvalidDataException("런처 압축 파일의 파일 수가 올바르지 않습니다. 다시 다운로드해 주세요.");
        var items = new List<ArchiveItem>(); long total = 0;
        var paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase); var folders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var entry in archive.Entries)
        {
            bool directory = entry.FullName.EndsWith("/", StringComparison.Ordinal);
            string relative = ValidateRelativePath(entry.FullName, directory);
            if (!paths.Add(relative)) throw new InvalidDataException("런처 압축 파일에 중복된 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.");
            if (String.Equals(relative, InstallPolicy.InfoFileName, StringComparison.OrdinalIgnoreCase)) throw new InvalidDataException("런처 파일과 설치 안내 파일의 이름이 충돌합니다. 최신 설치 파일로 다시 시도해 주세요.");
            if (entry.Length < 0 || entry.Length > MaxEntryBytes) throw new InvalidDataException("런처 파일 크기가 허용된 범위를 초과했습니다. 최신 설치 파일을 다시 받아 주세요.");
            total = checked(total + entry.Length); if (total > MaxExpandedBytes) throw new InvalidDataException("압축을 푼 런처 크기가 허용된 범위를 초과했습니다. 최신 설치 파일을 다시 받아 주세요.");
            // Records the entry itself when it is a folder, and every folder above it.
            if (directory) folders.Add(relative);
            for (int slash = relative.LastIndexOf('/'); slash > 0; slash = relative.LastIndexOf('/', slash - 1)) folders.Add(relative.Substring(0, slash));
            items.Add(new ArchiveItem { Entry = entry, RelativePath = relative, Directory = directory });
        }
        if (items.Exists(item => !item.Directory && folders.Contains(item.RelativePath))) throw new InvalidDataException("런처 압축 파일의 파일과 폴더 경로가 충돌합니다. 최신 설치 파일을 다시 받아 주세요.");
        if (!items.Exists(item => !item.Directory && String.Equals(item.RelativePath, entryPoint, StringComparison.OrdinalIgnoreCase))) throw new InvalidDataException("런처 압축 파일에 실행 파일이 없습니다. 최신 설치 파일을 다시 받아 주세요.");
        return items;
    }

    /// <summary>
    /// Writes the checked items into the stage. Each file is created new, and its written length
    /// must equal the length the archive declares.
    /// </summary>
    static void Extract(List<ArchiveItem> items, string stage, CancellationToken token)
    {
        byte[] buffer = new byte[1024 * 1024];
        foreach (var item in items)
        {
            token.ThrowIfCancellationRequested();
            string full = Path.Combine(stage, item.RelativePath.Replace('/', Path.DirectorySeparatorChar));
            if (item.Directory) { Directory.CreateDirectory(full); continue; }
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            using (var input = item.Entry.Open()) using (var output = new FileStream(full, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                int count; long written = 0;
                while ((count = input.Read(buffer, 0, buffer.Length)) > 0) { token.ThrowIfCancellationRequested(); written += count; if (written > item.Entry.Length) throw new InvalidDataException("런처 파일 크기가 압축 파일 정보와 다릅니다. 다시 다운로드해 주세요."); output.Write(buffer, 0, count); }
                if (written != item.Entry.Length) throw new InvalidDataException("런처 파일의 압축이 완전히 풀리지 않았습니다. 다시 다운로드해 주세요.");
            }
        }
    }

    /// <summary>
    /// Moves the stage to target. An installed copy of the same version is set aside first and
    /// deleted only after the move, so a failed move puts it back as it was.
    /// </summary>
    static void Replace(string stage, string target, string previous)
    {
        bool existed = Directory.Exists(target);
        if (existed) Directory.Move(target, previous);
        try { Directory.Move(stage, target); }
        catch { if (existed) Directory.Move(previous, target); throw; }
        if (existed) Directory.Delete(previous, true);
    }

    /// <summary>
    /// Makes the Start-menu shortcut, and the desktop one when asked, through the Windows shell.
    /// Returns null, or the warning to show when any of it fails.
    /// </summary>
    static string MakeShortcuts(bool desktop, string executable)
    {
        try
        {
            object shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell", true));
            if (desktop) SaveShortcut(shell, Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), executable);
            SaveShortcut(shell, Environment.GetFolderPath(Environment.SpecialFolder.Programs), executable);
            return null;
        }
        catch (Exception) { return "설치는 완료했지만 바로가기를 만들지 못했습니다. GARROTIX 열기를 눌러 런처를 실행해 주세요."; }
    }
    static void SaveShortcut(object shell, string folder, string executable)
    {
        object link = shell.GetType().InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] { Path.Combine(folder, "GARROTIX.lnk") });
        link.GetType().InvokeMember("TargetPath", BindingFlags.SetProperty, null, link, new object[] { executable });
        link.GetType().InvokeMember("WorkingDirectory", BindingFlags.SetProperty, null, link, new object[] { Path.GetDirectoryName(executable) });
        link.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, link, null);
    }
    static bool SameRelease(Release a, Release b) { return a.Version == b.Version && a.PackageUrl == b.PackageUrl && a.Sha256 == b.Sha256 && a.SizeBytes == b.SizeBytes && a.EntryPoint == b.EntryPoint; }
    static string Text(Dictionary<string, object> map, string key) { object value; if (!map.TryGetValue(key, out value) || !(value is string)) throw new InvalidDataException("설치 정보의 필수 항목이 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요."); return (string)value; }
    /// <summary>
    /// Checks the path and every ancestor up to the root, so a link or junction anywhere on it is
    /// refused.
    /// </summary>
    static void AssertNoLink(string path) { for (string current = Path.GetFullPath(path); !String.IsNullOrEmpty(current); current = Path.GetDirectoryName(current)) if ((File.Exists(current) || Directory.Exists(current)) && (File.GetAttributes(current) & FileAttributes.ReparsePoint) != 0) throw new IOException("설치 폴더에 Windows 링크나 연결 폴더가 있습니다. 표준 Windows 계정 폴더에서 다시 시도해 주세요."); }
}
