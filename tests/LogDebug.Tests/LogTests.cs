/*
 * Tests the static Log through its public calls: each test first calls NewLog to point it at a
 * fresh file and set the level and size limits, then logs and reads the files back. The settings
 * are shared across the process, so no test may depend on another test's values.
 */
using System;
using System.IO;
using LogDebug;
using Xunit;

// LogDll keeps one state a process: each test sets what it relies on.
public class LogTests
{
    static string NewLog(LogLevel level, int maxFileSize = 1 << 20, int maxTotalFileSize = 1 << 30)
    {
        // A new random directory on each call means no earlier file can exist, which the
        // DisableAll check in OnlyTheSetLevelsAreWritten relies on.
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "app.log");
        Log.SetLogPath(path);
        Log.SetLogLevel((int)level);
        Log.SetMaxFileSize(maxFileSize);
        Log.SetMaxTotalFileSize(maxTotalFileSize);
        return path;
    }

    // Lines of 35 bytes: 23 of time, " [I] ", "line n" and a newline.
    static void LogLines(int count)
    {
        for (int n = 1; n <= count; n++) Log.i("line " + n);
    }

    [Fact]
    public void EachLevelWritesItsLetter()
    {
        string path = NewLog(LogLevel.EnablAll);
        Log.t("a"); Log.v("b"); Log.d("c"); Log.i("d"); Log.w("e"); Log.e("f");
        Log.w("g", new InvalidOperationException("boom"));
        string[] lines = File.ReadAllLines(path);
        Assert.Equal(7, lines.Length);
        // Each of the first six lines must be a millisecond timestamp, then the level letter in
        // brackets, then the bare message.
        for (int i = 0; i < 6; i++) Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} \[" + "TVDIWE"[i] + @"\] " + "abcdef"[i] + "$", lines[i]);
        Assert.EndsWith("[W] g, Exception: System.InvalidOperationException: boom", lines[6]);
    }

    [Fact]
    public void OnlyTheSetLevelsAreWritten()
    {
        string path = NewLog(LogLevel.W | LogLevel.E);
        Assert.Equal((int)(LogLevel.W | LogLevel.E), Log.GetLogLevel());
        Log.i("no"); Log.w("yes"); Log.e("yes");
        Assert.Equal(2, File.ReadAllLines(path).Length);

        path = NewLog(LogLevel.DisableAll);
        Log.e("no");
        Assert.False(File.Exists(path));
    }

    [Fact]
    public void EmptyPathBringsBackTheDefault()
    {
        string path = NewLog(LogLevel.EnablAll);
        Assert.Equal(path, Log.GetLogPath());
        Log.SetLogPath("");
        Assert.Equal("log.txt", Log.GetLogPath());
    }

    [Fact]
    public void FullFileRollsIntoBackups()
    {
        string path = NewLog(LogLevel.EnablAll, 70);
        LogLines(5);
        Assert.Contains("line 5", File.ReadAllText(path));
        Assert.Contains("line 3", File.ReadAllText(path + ".1"));
        Assert.Contains("line 1", File.ReadAllText(path + ".2"));
        foreach (string file in new[] { path, path + ".1", path + ".2" }) Assert.InRange(new FileInfo(file).Length, 1, 70);
    }

    [Fact]
    public void OldestBackupsGoOverTheTotal()
    {
        string path = NewLog(LogLevel.EnablAll, 70, 140);
        LogLines(7);
        Assert.Contains("line 7", File.ReadAllText(path));
        Assert.Contains("line 5", File.ReadAllText(path + ".1"));
        Assert.False(File.Exists(path + ".2"));
    }
}
