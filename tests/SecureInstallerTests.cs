using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Xunit;

public sealed class SecureInstallerTests : TestFolder
{
    readonly StandInServer server;
    readonly StandInRelease release;

    public SecureInstallerTests()
    {
        server = new StandInServer(Folder);
        release = StandInRelease.Make(Folder, server.BaseUrl);
    }

    public override void Dispose() { server.Dispose(); base.Dispose(); }

    /// <summary>
    /// A null report becomes a no-op callback, so tests that ignore progress still hand
    /// InstallAsync a working reporter.
    /// </summary>
    Task<InstallResult> Install(Release pins, CancellationToken token, Action<InstallProgress> report = null)
    {
        return SecureInstaller.InstallAsync(false, new ReportedProgress(report ?? (p => { })), token, pins, release.ManifestUrl, release.InstallFootballAsync);
    }

    async Task AssertRefused(Release pins, string message)
    {
        // Serves a manifest equal to the altered pins, so the manifest comparison passes and the
        // refusal must come from a later check.
        StandInRelease.WriteManifest(Folder, pins);
        Assert.Equal(message, (await Assert.ThrowsAnyAsync<Exception>(() => Install(pins, CancellationToken.None))).Message);
        AssertOnlyInstalled();
    }

    Release Pins(Action<Release> change)
    {
        // Copies each field into a new Release so the change never alters release.Pins, which
        // later calls in the same test still compare against.
        var pins = new Release { Version = release.Pins.Version, PackageUrl = release.Pins.PackageUrl, Sha256 = release.Pins.Sha256, SizeBytes = release.Pins.SizeBytes, EntryPoint = release.Pins.EntryPoint };
        change(pins);
        return pins;
    }

    [Fact]
    public async Task InstallsTheStandInReleaseWithItsFootballAddon()
    {
        var percents = new List<int>();
        InstallResult result = await Install(release.Pins, CancellationToken.None, p => percents.Add(p.Percent));

        string installed = Path.Combine(Selrizo, "versions", release.Pins.Version);
        Assert.Equal(Path.Combine(installed, "SELRIZO.exe"), result.Executable);
        Assert.Equal("설치는 완료했지만 바로가기를 만들지 못했습니다. GARROTIX 열기를 눌러 런처를 실행해 주세요.", result.Warning);
        // Only values up to 2 and from 85 are kept, so any reports in between, such as 40 or 71,
        // are left out of the comparison.
        Assert.Equal(new[] { 2, 85, 88, 90, 97, 98, 99 }, percents.Where(p => p <= 2 || p >= 85));
        var manifest = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(File.ReadAllText(Path.Combine(Folder, "build", "GARROTIX-Football-1.9.3-Update", "update-manifest.json")));
        // The installed app.asar must match the first variant's updated hash in the add-on's
        // update manifest, and the nested football-idle 1.9.3 app.asar must match the game hash.
        Assert.Equal(((Dictionary<string, object>)((object[])manifest["variants"])[0])["updatedSHA256"], StandInRelease.Hash(File.ReadAllBytes(Path.Combine(installed, "resources", "app.asar"))));
        Assert.Equal(((Dictionary<string, object>)manifest["game"])["sha256"], StandInRelease.Hash(File.ReadAllBytes(Path.Combine(installed, "resources", "football-idle", "1.9.3", "resources", "app.asar"))));
        // The info file holds five lines: name with version, install folder, then the three policy
        // URLs.
        Assert.Equal(new[] { "GARROTIX " + release.Pins.Version, Selrizo, InstallPolicy.TermsUrl, InstallPolicy.PrivacyUrl, InstallPolicy.RemovalUrl },
            File.ReadAllLines(Path.Combine(installed, InstallPolicy.InfoFileName)));
        Assert.False(Directory.Exists(Path.Combine(installed, ".football-update")));
        AssertOnlyInstalled(release.Pins.Version);

        // Installing the same version again replaces it in place.
        File.Delete(Path.Combine(installed, InstallPolicy.InfoFileName));
        await Install(release.Pins, CancellationToken.None);
        Assert.True(File.Exists(Path.Combine(installed, InstallPolicy.InfoFileName)));
        AssertOnlyInstalled(release.Pins.Version);
    }

    [Fact]
    public async Task RefusesAManifestOrPackageThatDiffersFromThePins()
    {
        // The pins name another version while the served manifest keeps the real one, so the
        // manifest comparison refuses the install.
        var pins = Pins(p => p.Version = "0.0.1-other");
        StandInRelease.WriteManifest(Folder, release.Pins);
        Assert.Equal("서버의 런처 정보가 이 설치 파일과 일치하지 않습니다. GARROTIX에서 최신 설치 파일을 다시 받아 주세요.", (await Assert.ThrowsAnyAsync<Exception>(() => Install(pins, CancellationToken.None))).Message);
        AssertOnlyInstalled();
        // One byte less than the package is refused as exceeding the allowed size, one byte more
        // as a mismatch, and a different hash fails the SHA-256 check.
        await AssertRefused(Pins(p => p.SizeBytes--), "다운로드 크기가 확인된 범위를 초과했습니다. 최신 설치 파일로 다시 시도해 주세요.");
        await AssertRefused(Pins(p => p.SizeBytes++), "다운로드 크기가 확인된 설치 정보와 다릅니다. 다시 시도해 주세요.");
        await AssertRefused(Pins(p => p.Sha256 = new string('0', 64)), "런처 파일의 SHA-256 확인에 실패했습니다. 설치를 중단했습니다. 다시 다운로드해 주세요.");
    }

    [Theory]
    [InlineData("설치 정보 형식이 올바르지 않습니다. 잠시 후 다시 시도해 주세요.", "[1, 2]")]
    [InlineData("설치 정보의 필수 항목이 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.", "{\"version\": \"0.0.0-stand-in\"}")]
    public async Task RefusesAManifestThatIsNotARelease(string message, string manifest)
    {
        // Overwrites windows.json in the served folder with JSON that is not an object, or an
        // object with only a version, to reach the format and required-field errors.
        File.WriteAllText(Path.Combine(Folder, "windows.json"), manifest);
        Assert.Equal(message, (await Assert.ThrowsAnyAsync<Exception>(() => Install(release.Pins, CancellationToken.None))).Message);
        AssertOnlyInstalled();
    }

    [Theory]
    [InlineData("런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.", "SELRIZO.exe", "../evil.txt")]
    [InlineData("런처 압축 파일에 실행 파일이 없습니다. 최신 설치 파일을 다시 받아 주세요.", "resources/app.asar")]
    [InlineData("런처 압축 파일에 실행 파일이 없습니다. 최신 설치 파일을 다시 받아 주세요.", "SELRIZO.exe/")]
    [InlineData("런처 압축 파일에 중복된 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.", "SELRIZO.exe", "selrizo.EXE")]
    [InlineData("런처 압축 파일의 파일과 폴더 경로가 충돌합니다. 최신 설치 파일을 다시 받아 주세요.", "SELRIZO.exe", "resources", "resources/app.asar")]
    [InlineData("런처 파일과 설치 안내 파일의 이름이 충돌합니다. 최신 설치 파일로 다시 시도해 주세요.", "SELRIZO.exe", "selrizo-install-info.txt")]
    public async Task RefusesAnArchiveBeforeWritingAnyOfIt(string message, params string[] entries)
    {
        // Each entry holds its own name as content; a trailing slash makes a directory entry, so
        // "SELRIZO.exe/" yields no executable file.
        byte[] package = Zip(entries);
        File.WriteAllBytes(Path.Combine(Folder, "bad.zip"), package);
        // The pins carry the bad zip's true hash and size, so the download checks pass and only
        // the archive checks can refuse it.
        await AssertRefused(Pins(p => { p.PackageUrl = new Uri(server.BaseUrl + "bad.zip"); p.Sha256 = StandInRelease.Hash(package); p.SizeBytes = package.Length; }), message);
    }

    [Fact]
    public async Task ACancelledRunLeavesNothingBehindAndKeepsTheEarlierVersion()
    {
        await Install(release.Pins, CancellationToken.None);
        string executable = Path.Combine(Selrizo, "versions", release.Pins.Version, "SELRIZO.exe");
        // Marks the installed executable so a later install that replaced it would be detected.
        File.WriteAllText(executable, "earlier");
        foreach (int at in new[] { 90, 97 })
            using (var cancellation = new CancellationTokenSource())
            {
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => Install(release.Pins, cancellation.Token, p => { if (p.Percent == at) cancellation.Cancel(); }));
                // The cancelled run leaves the earlier version as the only one, with its
                // executable unchanged.
                AssertOnlyInstalled(release.Pins.Version);
                Assert.Equal("earlier", File.ReadAllText(executable));
            }
    }

    [Theory]
    [InlineData("a/b.txt", false, "a/b.txt")]
    [InlineData("a/b/", true, "a/b")]
    [InlineData("", false, "런처 압축 파일의 파일 이름이 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("/", true, "런처 압축 파일의 파일 이름이 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("/etc/passwd", false, "런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("C:/Windows/a.dll", false, "런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("a\\b.txt", false, "런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("a/../../b.txt", false, "런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("./a.txt", false, "런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("a//b.txt", false, "런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("a/b:c.txt", false, "런처 압축 파일에 허용되지 않은 파일 이름이 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("a./b.txt", false, "런처 압축 파일에 허용되지 않은 파일 이름이 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("a/b.txt ", false, "런처 압축 파일에 허용되지 않은 파일 이름이 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("a/con", false, "런처 압축 파일에 Windows 예약 이름이 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("LPT9.txt/", true, "런처 압축 파일에 Windows 예약 이름이 있습니다. 최신 설치 파일을 다시 받아 주세요.")]
    [InlineData("COM10.txt", false, "COM10.txt")]
    public void ValidateRelativePathKeepsEveryEntryInsideTheArchiveRoot(string name, bool directory, string expected)
    {
        string result;
        // A valid name comes back normalized, so "a/b/" as a directory gives "a/b"; a refusal's
        // InvalidDataException message is compared instead. COM10 passes while LPT9.txt is
        // refused, so reserved names run only up to digit 9 and still match with an extension.
        try { result = SecureInstaller.ValidateRelativePath(name, directory); }
        catch (InvalidDataException e) { result = e.Message; }
        Assert.Equal(expected, result);
    }
}
