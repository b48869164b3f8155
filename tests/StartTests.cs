/*
 * Runs the built program as a separate mono process against the imu stub started in a fresh temp
 * folder, once plainly and once with its line file removed. It waits for a file named COM1, then
 * for the values line of the last value, closes standard input and expects the program to exit
 * within five seconds with nothing on standard error.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Runs the start as a user does, with the modem library that the test command preloads.
public class StartTests
{
    static Process Run(string folder, string file, string arguments, bool redirect = false) =>
        Process.Start(new ProcessStartInfo(file, arguments) { WorkingDirectory = folder, UseShellExecute = false,
            RedirectStandardInput = redirect, RedirectStandardOutput = redirect, RedirectStandardError = redirect });

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void StartShowsTheSensorAndExitsAtTheEndOfInput(bool silent)
    {
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        var line = Path.Combine(folder, "line");
        File.WriteAllText(line, "0 0 0 1 1 2 3 4 5 6\r\n");
        // setsid gives the stub its own process group, so the kill with the negative id in finally
        // ends everything it started.
        var imu = Run(folder, "setsid", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/imu") + " COM1 line");
        Process app = null;
        try
        {
            Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(folder, "COM1")), 5000));
            app = Run(folder, "mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImuViewer.exe"), true);
            // The read runs on a task so the wait can time out; " 6" is the values text's line for
            // the last value.
            var shown = Task.Run(() => { string l; while ((l = app.StandardOutput.ReadLine()) != null && l != " 6") { } return l != null; });
            Assert.True(shown.Wait(10000) && shown.Result);
            if (silent)
            {
                File.Delete(line);
                Thread.Sleep(1000);
            }
            // Closing input makes ReadLine return null, which Main treats as the end: it destroys
            // every scene object and returns.
            app.StandardInput.Close();
            Assert.True(app.WaitForExit(5000));
            // Player.Send prints what a message throws to standard error, so an empty stream means
            // no message failed.
            Assert.Equal("", app.StandardError.ReadToEnd());
        }
        finally
        {
            if (app != null && !app.HasExited)
                app.Kill();
            Process.Start("kill", "-- -" + imu.Id).WaitForExit();
            Directory.Delete(folder, true);
        }
    }
}
