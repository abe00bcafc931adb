/*
 * Checks that SetupLanguage.T looks up a Korean source text in the column of SetupLanguage.Current
 * and passes unknown texts through, and that Apply retranslates a nested control tree on the UI
 * thread.
 */
using System.Windows.Forms;
using Xunit;

public sealed class SetupLanguageTests
{
    [Theory]
    [InlineData("en", "취소", "Cancel")]
    [InlineData("zh-CN", "취소", "取消")]
    [InlineData("ja", "설치 완료", "インストール完了")]
    [InlineData("en", "다운로드 파일 확인 완료", "Download verified")]
    [InlineData("ko", "취소", "취소")]
    [InlineData("en", "12 MB / 276 MB", "12 MB / 276 MB")]
    public void TPicksTheColumnOfTheCurrentLanguage(string language, string text, string expected)
    {
        SetupLanguage.Current = language;
        // Current is static and shared, so finally restores "ko" for the other tests.
        try { Assert.Equal(expected, SetupLanguage.T(text)); }
        finally { SetupLanguage.Current = "ko"; }
    }

    [Fact]
    public void ApplyReachesNestedControlsSkipsComboBoxesAndFollowsLaterTexts()
    {
        UiThread.Run(() =>
        {
            var label = new Label { Text = "취소" };
            var combo = new ComboBox { Text = "취소" };
            var inner = new Panel();
            inner.Controls.Add(label);
            var root = new Panel();
            root.Controls.Add(inner);
            root.Controls.Add(combo);
            try
            {
                SetupLanguage.Current = "en"; SetupLanguage.Apply(root);
                Assert.Equal("Cancel", label.Text);
                // Combo boxes are skipped, so their text stays Korean.
                Assert.Equal("취소", combo.Text);
                SetupLanguage.Current = "ja"; SetupLanguage.Apply(root);
                Assert.Equal("キャンセル", label.Text);
                // A text that other code sets after Apply becomes the new source.
                label.Text = "닫기"; SetupLanguage.Apply(root);
                Assert.Equal("閉じる", label.Text);
                SetupLanguage.Current = "ko"; SetupLanguage.Apply(root);
                // Apply keeps each control's latest source text, so back in Korean the label shows
                // the text set later, not its first one.
                Assert.Equal("닫기", label.Text);
            }
            finally { SetupLanguage.Current = "ko"; }
        });
    }
}
