/*
 * Reaches the program's private static methods through reflection to check hashing and the
 * generated ID, and runs the built program under script with typed keys to check the printed
 * output for the N and Y answers.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Xunit;

namespace HWIDDumper.Tests
{
    public class ProgramTests
    {
        private static string CallProgram(string methodName, params object[] arguments)
        {
            Type program = Type.GetType("HWIDDumper.Program, HWIDDumper");
            // Only non-public static methods are found; any other name gives null here, and the
            // Invoke below then throws.
            MethodInfo method = program.GetMethod(methodName, BindingFlags.Static | BindingFlags.NonPublic);
            return (string)method.Invoke(null, arguments);
        }

        // Starts the built program in a pseudo-terminal, as Console.ReadKey needs one, types the
        // keys and returns all that the program printed.
        private static string RunProgram(string keys)
        {
            // The -c option runs the program in a pseudo-terminal, and /dev/null discards the
            // typescript file.
            ProcessStartInfo startInfo = new ProcessStartInfo("script", new string[] { "-qec", "dotnet HWIDDumper.dll", "/dev/null" });
            startInfo.WorkingDirectory = AppContext.BaseDirectory;
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardOutput = true;
            using (Process process = Process.Start(startInfo))
            {
                process.StandardInput.Write(keys);
                // Closing input ends the typed keys, so the program reads nothing beyond them.
                process.StandardInput.Close();
                // Reading all output before waiting keeps a full pipe from stalling the child.
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return output;
            }
        }

        [Fact]
        public void HashingHardwareIDGivesLowercaseHmacSha256WithTheProgramsKey()
        {
            Assert.Equal("f878dbe63cbc2f9bffe80d00a91584e91ddd9b8913997a79299f7586a4466a9b", CallProgram("HashingHardwareID", ""));
        }

        [Fact]
        public void PrintsTheHardwareIDAndSkipsTheComparisonOnN()
        {
            string hardwareId = CallProgram("GetHardwareID");
            string output = RunProgram("N\r");

            Assert.Matches("^[0-9a-f]{64}$", hardwareId);
            Assert.Contains("Generated HWID: " + hardwareId, output);
            Assert.DoesNotContain("Enter the other HWID", output);
        }

        [Fact]
        public void ComparesAnotherHardwareIDIgnoringCase()
        {
            string hardwareId = CallProgram("GetHardwareID");

            // The upper-case copy checks case-insensitive comparison, while an empty entry must
            // not match.
            Assert.Contains("HWIDs match!", RunProgram("Y" + hardwareId.ToUpper() + "\r\r"));
            Assert.Contains("HWIDs do not match.", RunProgram("Y\r\r"));
        }
    }
}
