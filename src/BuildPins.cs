/// <summary>
/// Compile-time pins for the launcher package and the bundled football add-on: download locations,
/// versions, lowercase SHA-256 hashes and byte sizes. The football values must pass ValidatePins
/// before the embedded archive is used.
/// </summary>
internal static class BuildPins
{
    internal const string ManifestUrl = "https://downloads.example/api/releases/windows.json";
    internal const string Version = "0.1.5-cr185";
    internal const string PackageUrl = "https://downloads.example/api/downloads/launcher-cr185-windows-x64.zip";
    internal const string Sha256 = "c03fd3c9f969eb6a44c32a2618bf98e3b7d9e762e981999a62f78a5d321a4870";
    internal const string EntryPoint = "SELRIZO.exe";
    internal const long SizeBytes = 290076007L;
    internal const string FootballVersion = "1.9.3";
    internal const string FootballSha256 = "2cddd0fdd0a2abee75bb3f0c620c681d25f41412267e2d90f4948a500b13f6be";
    internal const long FootballSizeBytes = 17820616L;
}
