/*
 * Each test runs Program.Main with no arguments against a temporary folder named in
 * TORRITIX_SERVICE_DATA, captures what it writes to the console, and checks the exit code and
 * output. One test puts a RebootRequired state file there first; the other leaves the folder
 * empty.
 */
using System;
using System.IO;
using Xunit;

namespace Torritix.RALTARIO.CLI.Tests
{
    public sealed class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own empty folder,
        /// which Dispose deletes.
        /// </summary>
        private readonly string _serviceData = Directory.CreateTempSubdirectory().FullName;

        public ProgramTests()
        {
            Environment.SetEnvironmentVariable("TORRITIX_SERVICE_DATA", _serviceData);
        }

        public void Dispose()
        {
            Directory.Delete(_serviceData, true);
        }

        private static (int code, string output) Run()
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                return (Program.Main(new string[0]), output.ToString());
            }
            finally
            {
                // Restored in finally so that an exception from Main does not leave later output
                // going to this discarded writer.
                Console.SetOut(console);
            }
        }

        [Fact]
        public void BlockingServiceStateEndsWithItsMessageAndCode()
        {
            File.WriteAllText(Path.Combine(_serviceData, "state"), "RebootRequired");

            (int code, string output) = Run();

            Assert.Equal((int)ReturnCodes.ServiceRebootRequired, code);
            Assert.Contains(Constants.MSG_SERVICE_IN_REBOOTREQUIRED_STATE, output);
            Assert.Contains("return code: " + code, output);
        }

        [Fact]
        public void FreeServiceExitsWithSuccess()
        {
            (int code, string output) = Run();

            Assert.Equal(0, code);
            // With no state file, the program prints nothing.
            Assert.Equal(string.Empty, output);
        }
    }
}
