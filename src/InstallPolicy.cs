/// <summary>
/// Fixed policy page locations for terms, privacy and removal help, plus the install info file
/// name.
/// </summary>
internal static class InstallPolicy
{
    internal const string TermsUrl = "https://downloads.example/terms/";
    internal const string PrivacyUrl = "https://downloads.example/privacy/";
    internal const string RemovalUrl = "https://downloads.example/support/#remove";
    internal const string InfoFileName = "SELRIZO-INSTALL-INFO.txt";
}
