using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RaceGame.Tests
{
    // The host program beside the tests, started on a save folder as a user starts it.
    static class HostProcess
    {
        public static Process Start(string save)
        {
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --save \"" + save + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            return Process.Start(info);
        }

        // Runs it with typed commands to their end; gives what it printed and its log.
        public static (string output, string log) Run(string save, string commands)
        {
            using (var host = Start(save))
            {
                var log = host.StandardError.ReadToEndAsync();
                host.StandardInput.Write(commands);
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Equal(0, host.ExitCode);
                return (output.Replace("\r", ""), log.Result);
            }
        }
    }
}
