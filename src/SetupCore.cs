/*
 * Runs a per-account setup window. Main checks an optional owner-SID argument against the current
 * account, requires 64-bit Windows 10 build 18362 or newer, and takes a per-account mutex before
 * showing SetupForm. SetupForm reads the language and shortcut choices and runs
 * SecureInstaller.InstallAsync on a worker task, with progress reports marshalled back to the UI
 * thread. The busy flag, the token source and closeWhenStopped are shared by the install routine,
 * the cancel button and the closing handler, so a stop or close takes effect only after the worker
 * unwinds. Once an InstallResult is stored, the action button launches the installed executable
 * instead of installing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

internal static class Program
{
    [STAThread]
    static void Main()
    {
        string[] args = Environment.GetCommandLineArgs();
        int ownerArgument = Array.IndexOf(args, "--owner-sid");
        // If --owner-sid is present, the next argument must equal the current user's SID; a
        // missing value or any mismatch ends the process before any window or OS check.
        if (ownerArgument >= 0 && (ownerArgument + 1 >= args.Length || args[ownerArgument + 1] != WindowsIdentity.GetCurrent().User.Value))
        {
            MessageBox.Show("Run the update with the same Windows account that started GARROTIX.", "GarrotixGamesUpdate");
            return;
        }
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        // Set process-wide before any download starts, so every later HTTP connection uses TLS
        // 1.2.
        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
        // Checks the major version and the build number separately, so build 18362 or higher
        // passes and so does any later major version.
        if (Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version.Major < 10 || Environment.OSVersion.Version.Build < 18362 || !Environment.Is64BitOperatingSystem)
        {
            MessageBox.Show("GARROTIX 설치는 64비트 Windows 10 1903 이상 및 Windows 11을 지원합니다.", "GARROTIX 설치", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        bool firstInstance;
        string sid = WindowsIdentity.GetCurrent().User.Value;
        // The mutex name holds the user's SID under the Local namespace, so the limit is one copy
        // per account in this session. The using block keeps the mutex alive until Application.Run
        // returns.
        using (var instance = new Mutex(true, @"Local\SELRIZO.Setup." + sid, out firstInstance))
        {
            if (!firstInstance)
            {
                MessageBox.Show("이 Windows 계정에서 GARROTIX 설치가 이미 실행 중입니다.", "GARROTIX 설치", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Application.Run(new SetupForm());
        }
    }
}

internal sealed class SetupForm : Form
{
    private CancellationTokenSource cancellation;
    private bool busy;
    private bool closeWhenStopped;
    private InstallResult installed;
    private readonly Label status = new Label();
    private readonly Label detail = new Label();
    private readonly ProgressBar progress = new ProgressBar();
    private readonly CheckBox desktop = new CheckBox();
    private readonly Button action = new Button();
    private readonly Button cancel = new Button();

    internal SetupForm()
    {
        Text = "GARROTIX 설치";
        ClientSize = new Size(680, 555);
        StartPosition = FormStartPosition.CenterScreen;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        // GDI+ substitutes a fallback family when the requested font is not installed, so a Name
        // that does not match means the font is missing and Segoe UI is used.
        Font preferred = new Font("Malgun Gothic", 10F);
        if (!String.Equals(preferred.Name, "Malgun Gothic", StringComparison.OrdinalIgnoreCase))
        {
            preferred.Dispose();
            preferred = new Font("Segoe UI", 10F);
        }
        Font = preferred;
        BackColor = Color.FromArgb(11, 7, 18);
        ForeColor = Color.FromArgb(245, 247, 255);
        Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;

        Panel header = new Panel { Location = new Point(0, 0), Size = new Size(680, 104), BackColor = Color.FromArgb(113, 52, 172), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        // A missing resource leaves the header without an emblem rather than failing. The emblem is
        // a copy, so it does not depend on the resource stream that the using block closes.
        using (Stream emblemStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Garrotix.Emblem.png"))
        {
            if (emblemStream != null)
                using (Bitmap emblem = new Bitmap(emblemStream))
                    header.Controls.Add(new PictureBox { Image = new Bitmap(emblem), Location = new Point(18, 13), Size = new Size(67, 67), SizeMode = PictureBoxSizeMode.Zoom });
        }
        header.Controls.Add(new Label { Text = "GARROTIX GAMES", Location = new Point(92, 16), Size = new Size(440, 35), Font = new Font(Font.FontFamily, 23F, FontStyle.Bold), ForeColor = Color.White });
        header.Controls.Add(new Label { Text = "런처 설치", Location = new Point(94, 56), Size = new Size(240, 24), ForeColor = Color.White });
        ComboBox language = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(460, 56), Size = new Size(190, 26), AccessibleName = "Language" };
        language.Items.AddRange(new object[] { "한국어", "English", "简体中文", "日本語" });
        // Must stay index-aligned with the display names above. For example, "zh-CN" gives index
        // 2, which is "简体中文". An unknown code gives -1, which leaves the box with no selection.
        string[] languageCodes = { "ko", "en", "zh-CN", "ja" };
        language.SelectedIndex = Array.IndexOf(languageCodes, SetupLanguage.Current);
        language.SelectedIndexChanged += delegate { SetupLanguage.Current = languageCodes[language.SelectedIndex]; SetupLanguage.Apply(this); };
        header.Controls.Add(language);
        language.BringToFront();
        Controls.Add(header);
        // Reapplies SetupLanguage to the whole form every 200 ms as well as on selection change,
        // so controls whose text is set later are passed through it again. The timer is disposed
        // when the form closes.
        System.Windows.Forms.Timer translationTimer = new System.Windows.Forms.Timer { Interval = 200 };
        translationTimer.Tick += delegate { SetupLanguage.Apply(this); };
        translationTimer.Start();
        FormClosed += delegate { translationTimer.Dispose(); };

        status.SetBounds(32, 130, 616, 32); status.Font = new Font(Font, FontStyle.Bold);
        status.Text = "Windows 계정 전용으로 GARROTIX를 설치합니다"; Controls.Add(status);

        detail.SetBounds(32, 174, 616, 64); detail.Text = "런처를 다운로드하고 안전하게 확인한 후 이 계정의 앱 폴더에 설치합니다. 관리자 권한은 필요하지 않습니다."; Controls.Add(detail);
        progress.SetBounds(32, 252, 616, 12); progress.Style = ProgressBarStyle.Continuous; Controls.Add(progress);
        desktop.SetBounds(32, 285, 600, 28); desktop.Text = "바탕화면 바로가기 만들기"; desktop.Checked = true; desktop.TabIndex = 0; Controls.Add(desktop);
        Controls.Add(new Label { Text = "설치 전 정책과 제거 방법을 확인할 수 있습니다.", Location = new Point(32, 329), Size = new Size(616, 26) });
        AddPolicyLink("이용약관 보기 (브라우저)", "https://launcher-info.example/terms/", 365, 1);
        AddPolicyLink("개인정보 처리방침 보기 (브라우저)", "https://launcher-info.example/privacy/", 399, 2);
        AddPolicyLink("제거 방법 · 설치 지원 보기 (브라우저)", "https://launcher-info.example/support/#remove", 433, 3);
        action.SetBounds(458, 494, 190, 40); action.Text = "설치"; action.BackColor = Color.FromArgb(113, 52, 172); action.ForeColor = Color.White; action.FlatStyle = FlatStyle.Flat; action.FlatAppearance.BorderSize = 0; action.Anchor = AnchorStyles.Bottom | AnchorStyles.Right; action.TabIndex = 5;
        action.Click += ActionClicked; Controls.Add(action);
        cancel.SetBounds(330, 494, 116, 40); cancel.Text = "취소"; cancel.BackColor = Color.FromArgb(33, 23, 46); cancel.ForeColor = Color.FromArgb(245, 247, 255); cancel.FlatStyle = FlatStyle.Flat; cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right; cancel.TabIndex = 4;
        // While an install runs, this button only requests a stop. Otherwise it closes the form.
        cancel.Click += delegate { if (busy) RequestStop(false); else Close(); }; Controls.Add(cancel);
        // With --update, the install starts by itself 700 ms after the window first appears.
        Shown += async delegate {
            if (Array.IndexOf(Environment.GetCommandLineArgs(), "--update") >= 0)
            {
                await Task.Delay(700);
                ActionClicked(action, EventArgs.Empty);
            }
        };
        AcceptButton = action; CancelButton = cancel;
        // Closing during an install is refused and turned into a stop request. The finally block
        // in ActionClicked then calls Close once the worker has unwound.
        FormClosing += (sender, e) => { if (busy) { e.Cancel = true; RequestStop(true); } };
    }

    private void AddPolicyLink(string label, string url, int top, int tabIndex)
    {
        LinkLabel link = new LinkLabel
        {
            Text = label,
            Location = new Point(28, top),
            Size = new Size(504, 27),
            LinkColor = Color.FromArgb(193, 181, 255),
            ActiveLinkColor = Color.FromArgb(33, 199, 255),
            VisitedLinkColor = Color.FromArgb(193, 181, 255),
            LinkBehavior = LinkBehavior.AlwaysUnderline,
            AccessibleName = label,
            TabStop = true,
            TabIndex = tabIndex,
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
        };
        // Each link captures its own url. OpenPolicyUrl still rechecks the value before opening
        // it.
        link.LinkClicked += delegate { OpenPolicyUrl(url); };
        Controls.Add(link);
    }

    private void OpenPolicyUrl(string url)
    {
        // Only the three exact addresses registered in the constructor are opened. Any other
        // string returns without doing anything.
        if (url != "https://launcher-info.example/terms/" &&
            url != "https://launcher-info.example/privacy/" &&
            url != "https://launcher-info.example/support/#remove")
            return;
        try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); }
        catch (Exception) { MessageBox.Show(this, "안내 페이지를 열지 못했습니다. 인터넷 연결과 Windows 기본 브라우저 설정을 확인해 주세요.\n\n" + url, Text, MessageBoxButtons.OK, MessageBoxIcon.Information); }
    }

    /// <summary>
    /// Maps an exception to the text shown under the status. The checks run in order: network
    /// failure, then access denial, then a message containing Hangul syllables (passed through as
    /// is), then a generic hint. A null Message is treated as empty.
    /// </summary>
    private static string FriendlyError(Exception ex)
    {
        if (ex is HttpRequestException) return "다운로드 서버에 연결할 수 없습니다. 인터넷 연결을 확인한 후 다시 시도해 주세요.";
        if (ex is UnauthorizedAccessException) return "설치 폴더에 저장할 수 없습니다. Windows 계정 권한과 보안 프로그램 설정을 확인해 주세요.";
        if (Regex.IsMatch(ex.Message ?? "", @"[가-힣]")) return ex.Message;
        return "인터넷 연결과 저장 공간을 확인한 후 다시 시도해 주세요. 문제가 계속되면 최신 설치 파일을 다시 받아 주세요.";
    }

    private void RequestStop(bool close)
    {
        // The OR-assignment means a close request, once made, is not cleared by a later plain
        // stop.
        closeWhenStopped |= close;
        if (cancellation != null) cancellation.Cancel();
        status.Text = "설치를 취소하는 중…";
        detail.Text = "진행 중인 작업을 멈추고 설치되지 않은 임시 파일을 정리하고 있습니다.";
        // Disabled so the stop cannot be repeated. It is turned back on in ActionClicked's finally
        // block.
        cancel.Enabled = false;
    }

    /// <summary>
    /// Serves two roles. With no InstallResult it installs, and once installed it launches the
    /// executable and closes the form. In update mode it is also called again by itself after a
    /// successful install.
    /// </summary>
    private async void ActionClicked(object sender, EventArgs e)
    {
        if (installed != null)
        {
            try
            {
                // UseShellExecute must be false for EnvironmentVariables to be applied. The chosen
                // language code is passed to the launcher this way.
                ProcessStartInfo start = new ProcessStartInfo(installed.Executable) { UseShellExecute = false, Arguments = "", WorkingDirectory = Path.GetDirectoryName(installed.Executable) };
                start.EnvironmentVariables["GARROTIX_LANGUAGE"] = SetupLanguage.Current;
                if (Array.IndexOf(Environment.GetCommandLineArgs(), "--update") >= 0)
                {
                    // In update mode the launcher is started through explorer.exe with its quoted
                    // path. The environment-variable start info is not used in that branch.
                    Process.Start(new ProcessStartInfo("explorer.exe", "\"" + installed.Executable + "\"") { UseShellExecute = true });
                }
                else
                {
                    Process.Start(start);
                }
                Close();
            }
            catch (Exception) { MessageBox.Show(this, SetupLanguage.T("GARROTIX를 열 수 없습니다. 설치 폴더의 런처가 실행 가능한지 확인해 주세요."), Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            return;
        }
        busy = true;
        // Looks one level into child containers, which is where the header's language box sits, so
        // the language cannot change during an install.
        foreach (Control panel in Controls) foreach (Control child in panel.Controls) if (child is ComboBox) child.Enabled = false;
        action.Enabled = false; desktop.Enabled = false;
        cancellation = new CancellationTokenSource();
        Progress<InstallProgress> updates = new Progress<InstallProgress>(p =>
        {
            // Reports that arrive after a stop request or after the install ends are dropped, so
            // they cannot overwrite the cancelling or final text.
            if (!busy || cancellation == null || cancellation.IsCancellationRequested) return;
            // Clamped to the bar's range. For example, 130 shows as 100 and -5 shows as 0.
            status.Text = p.Status; detail.Text = p.Detail; progress.Value = Math.Max(0, Math.Min(100, p.Percent));
        });
        try
        {
            // Read on the UI thread before Task.Run, because the worker must not touch controls.
            bool makeDesktop = desktop.Checked;
            // Task.Run unwraps the async lambda, so the await ends only when InstallAsync itself
            // finishes or throws. A cancelled token surfaces as OperationCanceledException.
            installed = await Task.Run(() => SecureInstaller.InstallAsync(makeDesktop, updates, cancellation.Token));
            status.Text = "설치 완료";
            detail.Text = String.IsNullOrEmpty(installed.Warning)
                ? "런처를 사용할 준비가 되었습니다. 아래 GARROTIX 열기를 눌러 실행해 주세요."
                : installed.Warning;
            progress.Value = 100;
            // The recursive call sees installed set, starts the launcher and closes the form. busy is
            // cleared first, so that Close is not taken for a stop request.
            if (Array.IndexOf(Environment.GetCommandLineArgs(), "--update") >= 0)
            {
                await Task.Delay(700);
                busy = false;
                ActionClicked(action, EventArgs.Empty);
            }
            action.Text = "GARROTIX 열기"; cancel.Text = "닫기";
        }
        catch (OperationCanceledException) { status.Text = "설치 취소됨"; detail.Text = "미완료 임시 파일을 정리했습니다. 설치를 눌러 다시 시작할 수 있습니다."; progress.Value = 0; }
        catch (Exception ex)
        {
            status.Text = "설치를 완료하지 못했습니다";
            detail.Text = FriendlyError(ex);
            progress.Value = 0; action.Text = "다시 시도";
        }
        finally
        {
            // Runs on every outcome. The language box is turned back on, and the shortcut box stays
            // enabled only while nothing is installed, so a cancelled or failed run can be retried
            // with a new choice.
            busy = false; cancellation.Dispose(); cancellation = null;
            foreach (Control panel in Controls) foreach (Control child in panel.Controls) if (child is ComboBox) child.Enabled = true;
            action.Enabled = true; cancel.Enabled = true; desktop.Enabled = installed == null;
            if (closeWhenStopped) Close();
        }
    }
}

/// <summary>
/// Carries one progress report from the installer to the UI. The percent is clamped where it is
/// shown.
/// </summary>
internal sealed class InstallProgress
{
    internal string Status;
    internal string Detail;
    internal int Percent;
    internal InstallProgress(int percent, string status, string detail) { Percent = percent; Status = status; Detail = detail; }
}

/// <summary>
/// Path of the installed executable, plus an optional warning. A null or empty warning means the
/// default ready text is shown.
/// </summary>
internal sealed class InstallResult
{
    internal string Executable;
    internal string Warning;
}

/// <summary>
/// Describes one release: version, package address, expected SHA-256 as text, size in bytes and
/// entry point.
/// </summary>
internal sealed class Release
{
    internal string Version;
    internal Uri PackageUrl;
    internal string Sha256;
    internal long SizeBytes;
    internal string EntryPoint;
}

/// <summary>
/// Pairs a zip entry with its path relative to the archive root and whether it names a directory.
/// </summary>
internal sealed class ArchiveItem
{
    internal ZipArchiveEntry Entry;
    internal string RelativePath;
    internal bool Directory;
}
