/*
 * Holds the application's named mutex while Main runs, so that Main finds another instance already
 * running. Main is private, so it is invoked by reflection, and its console output is captured for
 * checking.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void SecondStartWhileOneRunsSaysAlreadyRunningAndExits()
        {
            // Passing true makes the test own the mutex from the start, before Main runs.
            using (Mutex running = new Mutex(true, "ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE"))
            {
                TextWriter console = Console.Out;
                StringWriter output = new StringWriter();
                Console.SetOut(output);
                try
                {
                    typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
                }
                finally
                {
                    // Restoring the console in finally puts it back even if Main throws.
                    Console.SetOut(console);
                }
                Assert.Equal("ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE is already running! Exiting the application." + Environment.NewLine, output.ToString());
            }
        }
    }
}
