/*
 * The stand-in run of the whole install: makes the stand-in release in a temporary folder, serves
 * it on loopback and runs SecureInstaller's overload with the stand-in pins and the football
 * add-on from the stand-in archive, printing each progress report and then the result. The
 * install folder is the account's local application data folder, so run it under a temporary
 * HOME.
 */
using System;
using System.IO;
using System.Threading;

internal static class StandInRun
{
    static void Main()
    {
        string folder = Path.Combine(Path.GetTempPath(), "garrotix-stand-in-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        using (var server = new StandInServer(folder))
        {
            var release = StandInRelease.Make(folder, server.BaseUrl);
            var progress = new ReportedProgress(p => Console.WriteLine(p.Percent + "% " + p.Status + " " + p.Detail));
            InstallResult result = SecureInstaller.InstallAsync(true, progress, CancellationToken.None, release.Pins, release.ManifestUrl, release.InstallFootballAsync).GetAwaiter().GetResult();
            Console.WriteLine("Installed: " + result.Executable);
            Console.WriteLine("Warning: " + (result.Warning ?? "none"));
        }
        Directory.Delete(folder, true);
    }
}

/// <summary>
/// Hands each report on at once, on the reporting thread, unlike Progress, which posts it.
/// </summary>
internal sealed class ReportedProgress : IProgress<InstallProgress>
{
    readonly Action<InstallProgress> report;
    internal ReportedProgress(Action<InstallProgress> report) { this.report = report; }
    public void Report(InstallProgress value) { report(value); }
}
