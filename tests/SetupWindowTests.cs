using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

public sealed class SetupWindowTests : TestFolder
{
    static IEnumerable<Control> All(Control root) { return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))); }

    /// <summary>
    /// Shows a SetupForm with a message loop on the UI thread, runs steps there once the form is
    /// shown, then closes it and rethrows whatever failed.
    /// </summary>
    static void WithForm(Func<SetupForm, Task> steps)
    {
        UiThread.Run(() =>
        {
            Exception failure = null;
            using (var form = new SetupForm())
            {
                form.Shown += async delegate
                {
                    try { await steps(form); } catch (Exception e) { failure = e; }
                    form.Close();
                };
                Application.Run(form);
            }
            if (failure != null) throw failure;
        });
    }

    [Fact]
    public void SwitchesLanguageAndEndsAnUnreachableInstallOnTheConnectionMessage()
    {
        WithForm(async form =>
        {
            var language = All(form).OfType<ComboBox>().Single();
            var action = (Button)form.AcceptButton;
            var shortcut = All(form).OfType<CheckBox>().Single();
            language.SelectedIndex = 1;
            Assert.Equal("GARROTIX Setup", form.Text);
            Assert.Equal("Install", action.Text);
            Assert.Equal("Create a desktop shortcut", shortcut.Text);
            Assert.Contains("Terms of service (browser)", All(form).Select(c => c.Text));
            language.SelectedIndex = 0;
            Assert.Equal("GARROTIX 설치", form.Text);
            Assert.Equal("설치", action.Text);
            Assert.Equal("바탕화면 바로가기 만들기", shortcut.Text);

            action.PerformClick();
            for (int wait = 0; action.Text != "다시 시도" && wait < 600; wait++) await Task.Delay(100);
            Assert.Equal("다시 시도", action.Text);
            Assert.Contains("다운로드 서버에 연결할 수 없습니다. 인터넷 연결을 확인한 후 다시 시도해 주세요.", All(form).Select(c => c.Text));
            Assert.True(shortcut.Enabled);
            AssertOnlyInstalled();
        });
    }
}

/// <summary>
/// Runs Windows Forms code on one STA thread for the whole test run. Mono posts every await
/// continuation of every window to the thread that made the first control, so all controls live
/// on this one.
/// </summary>
internal static class UiThread
{
    static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

    static UiThread()
    {
        var thread = new Thread(() => { foreach (Action action in Work.GetConsumingEnumerable()) action(); }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
    }

    internal static void Run(Action action)
    {
        Exception failure = null;
        var done = new ManualResetEventSlim();
        Work.Add(() => { try { action(); } catch (Exception e) { failure = e; } done.Set(); });
        Assert.True(done.Wait(TimeSpan.FromMinutes(2)), "the UI thread did not finish");
        if (failure != null) throw new Exception("failed on the UI thread", failure);
    }
}
