/*
 * Checks that each Log call reaches the logger method for its level and that calls below Level are
 * dropped before the logger is used. CapturingLog records lines with a level prefix, and its
 * Install puts a fresh one in the static Log with every level on; the other test classes install
 * it as a field, so each test starts with an empty list.
 */
using System;
using System.Collections.Generic;
using Obravel.Logger;
using Xunit;

public class CapturingLog : ILog
{
    public readonly List<string> Lines = new List<string>();

    public void LogDebug(string text) { Lines.Add("debug " + text); }
    public void Log(string text) { Lines.Add("info " + text); }
    public void LogWarning(string text) { Lines.Add("warn " + text); }
    public void LogError(string text) { Lines.Add("error " + text); }

    public static CapturingLog Install()
    {
        var log = new CapturingLog();
        Obravel.Logger.Log.Logger = log;
        Obravel.Logger.Log.Level = LogLevel.All;
        return log;
    }
}

[Collection("Static settings")]
public class LoggerTests
{
    [Fact]
    public void MessagesReachTheMethodOfTheirLevel()
    {
        var log = CapturingLog.Install();
        Log.d("d {0}", 1);
        Log.i("i {0}", 2);
        Log.i(3);
        Log.w("w {0}", 4);
        // A lone string is logged as it is, even if it would not parse as a format.
        Log.e("{not a format}");
        Log.e(5);
        Assert.Equal(new[] { "debug d 1", "info i 2", "info 3", "warn w 4", "error {not a format}", "error 5" }, log.Lines);
    }

    [Fact]
    public void LevelsOutsideLevelAreDroppedBeforeLoggerIsRead()
    {
        // With no logger set, only a level that passes the filter can reach it and throw.
        Log.Logger = null;
        Log.Level = LogLevel.WarnError;
        Log.d("dropped");
        Log.i("dropped");
        Assert.False(Log.ShouldLog(LogLevel.Info));
        Assert.Throws<Exception>(() => Log.w("passes"));
    }
}
