/*
 * Stand-in for the launcher's executable, SELRIZO.exe, which is an Electron app that can't be had
 * here. Started with ELECTRON_RUN_AS_NODE=1, as FootballAddon.ExecuteUpdater starts it, the real
 * one runs its first argument as a Node.js script; this one hands all its arguments to `node` and
 * returns node's exit code. Started without that variable, as SetupForm starts the installed
 * launcher, it prints that it started with the GARROTIX_LANGUAGE it was given, and exits.
 */
using System;
using System.Diagnostics;
using System.Linq;

internal static class Program
{
    static int Main(string[] args)
    {
        if (Environment.GetEnvironmentVariable("ELECTRON_RUN_AS_NODE") != "1")
        {
            Console.WriteLine("SELRIZO stand-in started, GARROTIX_LANGUAGE=" + Environment.GetEnvironmentVariable("GARROTIX_LANGUAGE"));
            return 0;
        }
        // node inherits this process's standard streams, so the caller reads the script's output.
        using (var node = Process.Start(new ProcessStartInfo("node", String.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false }))
        {
            node.WaitForExit();
            return node.ExitCode;
        }
    }
}
