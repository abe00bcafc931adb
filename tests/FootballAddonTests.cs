using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public sealed class FootballAddonTests : TestFolder
{
    const string Refused = "축구 게임 압축 경로가 올바르지 않습니다.";
    readonly StandInRelease release;
    readonly string stage;
    readonly string cache;
    readonly byte[] archive;

    public FootballAddonTests()
    {
        // The base address is never served; only the files that Make writes into Folder are used.
        release = StandInRelease.Make(Folder, "http://127.0.0.1/");
        archive = File.ReadAllBytes(release.FootballArchive);
        // The stage is named in the same .staging-<id> form that SecureInstaller uses under
        // versions.
        stage = Path.Combine(Selrizo, "versions", ".staging-" + Guid.NewGuid().ToString("N"));
        cache = Path.Combine(Folder, "cache");
        Directory.CreateDirectory(cache);
        Directory.CreateDirectory(Path.Combine(stage, "resources"));
        File.Copy(Path.Combine(Folder, "build", "launcher", "SELRIZO.exe"), Path.Combine(stage, "SELRIZO.exe"));
        File.Copy(Path.Combine(Folder, "build", "launcher", "resources", "app.asar"), Path.Combine(stage, "resources", "app.asar"));
    }

    /// <summary>
    /// Runs the add-on from bytes and returns the message it stopped with, and asserts that it
    /// left no temporary zip or extraction folder.
    /// </summary>
    async Task<string> Refusal(byte[] bytes, string hash, long size, FootballAddon.RunUpdater updater = null)
    {
        // Any exception type counts, so only the message tells one refusal from another.
        Exception error = await Assert.ThrowsAnyAsync<Exception>(() => FootballAddon.InstallFromStreamAsync(stage, cache, new MemoryStream(bytes), "1.9.3", hash, size,
            new ReportedProgress(p => { }), CancellationToken.None, updater ?? FootballAddon.ExecuteUpdater));
        Assert.Empty(Directory.GetFileSystemEntries(cache));
        Assert.False(Directory.Exists(Path.Combine(stage, ".football-update")));
        return error.Message;
    }

    /// <summary>
    /// The hash and size come from the bytes themselves, so the pins always match and only the
    /// archive's contents can cause the refusal.
    /// </summary>
    Task<string> Refusal(byte[] bytes) { return Refusal(bytes, StandInRelease.Hash(bytes), bytes.Length); }

    [Theory]
    [InlineData("1.9.3", "a", 1L, true)]
    [InlineData("1.9", "a", 1L, false)]
    [InlineData("1.9.3-beta", "a", 1L, false)]
    [InlineData(null, "a", 1L, false)]
    [InlineData("1.9.3", "A", 1L, false)]
    [InlineData("1.9.3", "a", 0L, false)]
    [InlineData("1.9.3", "a", FootballAddon.MaxAddonBytes + 1, false)]
    public void ValidatePinsAcceptsOnlyAVersionALowercaseHashAndASize(string version, string digit, long size, bool valid)
    {
        // The digit is repeated 64 times to make the hash, so "A" gives an uppercase hash that
        // must be refused, as must a size of 0 or MaxAddonBytes + 1.
        Action check = () => FootballAddon.ValidatePins(version, String.Concat(System.Linq.Enumerable.Repeat(digit, 64)), size);
        if (valid) check(); else Assert.Equal("축구 게임의 확인된 설치 정보가 없습니다. 최신 설치 파일을 다시 받아 주세요.", Assert.Throws<InvalidDataException>(check).Message);
    }

    [Fact]
    public async Task RefusesAnArchiveThatDiffersFromThePins()
    {
        string hash = StandInRelease.Hash(archive);
        // A pinned size one byte larger than the archive is expected to fail verification, and one
        // byte smaller to fail on size.
        Assert.Equal("축구 게임 구성 파일 검증에 실패했습니다. 설치를 중단했습니다.", await Refusal(archive, hash, archive.Length + 1));
        Assert.Equal("축구 게임 구성 파일의 크기가 일치하지 않습니다.", await Refusal(archive, hash, archive.Length - 1));
        Assert.Equal("축구 게임 구성 파일 검증에 실패했습니다. 설치를 중단했습니다.", await Refusal(archive, new string('0', 64), archive.Length));
    }

    [Fact]
    public async Task RefusesEntriesOutsideTheVersionedFolderOrDifferingOnlyInCase()
    {
        // The first zip has an entry outside the versioned folder, and the second has two names
        // that differ only in case.
        Assert.Equal(Refused, await Refusal(Zip("GARROTIX-Football-1.9.3-Update/update-manifest.json", "Other/apply-football-update.cjs")));
        Assert.Equal(Refused, await Refusal(Zip("GARROTIX-Football-1.9.3-Update/a.cjs", "GARROTIX-Football-1.9.3-Update/A.cjs")));
    }

    [Fact]
    public async Task RefusesALauncherOrAnUpdateThatDoesNotMatchTheManifest()
    {
        string hash = StandInRelease.Hash(archive);
        // An updater that exits with 1 is enough to stop the install.
        Assert.Equal("축구 게임 적용을 완료하지 못해 설치를 중단했습니다. 기존 설치본은 유지됩니다.", await Refusal(archive, hash, archive.Length, (e, s, st, t) => Task.FromResult(1)));
        // Runs the real updater and then appends to app.asar, so only the final check can catch
        // the change.
        FootballAddon.RunUpdater wrongOutputs = async (executable, script, target, token) =>
        {
            int exit = await FootballAddon.ExecuteUpdater(executable, script, target, token);
            File.AppendAllText(Path.Combine(target, "resources", "app.asar"), "changed");
            return exit;
        };
        Assert.Equal("설치된 축구 게임의 최종 확인에 실패했습니다. 기존 설치본은 유지됩니다.", await Refusal(archive, hash, archive.Length, wrongOutputs));
        // With its app.asar replaced, the staged launcher matches no variant in the update
        // manifest.
        File.WriteAllText(Path.Combine(stage, "resources", "app.asar"), "another launcher");
        Assert.Equal("설치본에 포함된 런처는 이 축구 게임 버전을 지원하지 않습니다.", await Refusal(archive, hash, archive.Length));
    }

    [Fact]
    public async Task ReportsALeftoverExtractionFolderWithoutDeletingIt()
    {
        // A folder left from an earlier run must make the add-on throw IOException and stay in
        // place.
        Directory.CreateDirectory(Path.Combine(stage, ".football-update"));
        Exception error = await Assert.ThrowsAsync<IOException>(() => FootballAddon.InstallFromStreamAsync(stage, cache, new MemoryStream(archive), "1.9.3", StandInRelease.Hash(archive), archive.Length,
            new ReportedProgress(p => { }), CancellationToken.None, FootballAddon.ExecuteUpdater));
        Assert.Equal("축구 설치 임시 경로가 이미 있습니다. 다시 설치하세요.", error.Message);
        Assert.True(Directory.Exists(Path.Combine(stage, ".football-update")));
    }
}
