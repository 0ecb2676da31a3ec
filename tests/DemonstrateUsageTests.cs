/*
 * Runs the DemonstrateUsage program's entry point with console input and output redirected. It
 * checks the printed values and that the three sample applications the program made no longer
 * exist in the store.
 */
using System;
using System.IO;
using Samples;
using SSOBaseFunctionality;
using Xunit;

namespace Security.Tests
{
    public class DemonstrateUsageTests : StoreTest
    {
        [Fact]
        public void MainPrintsTheLoadedValuesAndDeletesTheApplications()
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                // Supplies two empty lines for the program's console reads.
                Console.SetIn(new StringReader(Environment.NewLine + Environment.NewLine));
                Console.SetOut(output);
                System.Reflection.Assembly.Load("DemonstrateUsage").EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Restored in finally so that later tests get the real console even if Main
                // throws.
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }

            string printed = output.ToString();
            foreach (string line in new[] { "Database      :Master", "DataSource    :(Local)", @"LogFileName   :C:\temp\LogfileName.txt",
                "TraceLevel    :1023", "First string  :First item in list", "Second string :Second item in list",
                "First Hash    :String1", "Second Hash   :String2", "Application (A more complex class) deleted." })
            {
                Assert.Contains(line, printed);
            }

            // Emptying the cache makes each Load below ask the store rather than a cached copy.
            ConfigCache.Instance.ClearCache();
            foreach (string name in new[] { "The Connection for the Alert Application", "The Trace Level for the Application", "A more complex class" })
            {
                SampleTracingData gone = new SampleTracingData();
                Assert.False(gone.Load(name));
                Assert.Equal(SSOErrorTypes.ApplicationDoesNotExist, gone.LastKnownException());
            }
        }
    }
}
