/*
 * Stand-in for the Windows part of Program.Main: the owner-SID check, the Windows 10 check and the
 * per-account mutex need Windows, which this machine lacks. It loads the built setup exe and does
 * what Main does once those checks pass, and nothing more. Its arguments stay in
 * Environment.GetCommandLineArgs(), so --language and --update reach the program's own code.
 */
using System;
using System.Windows.Forms;

internal static class SetupWindow
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
        Application.Run(new SetupForm());
    }
}
