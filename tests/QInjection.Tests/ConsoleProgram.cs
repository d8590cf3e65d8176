using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace QInjection.Tests
{
    /// <summary>
    /// Tests that swap the console run one at a time
    /// </summary>
    [CollectionDefinition("Console", DisableParallelization = true)]
    public class ConsoleCollection
    {
    }

    static class ConsoleProgram
    {
        /// <summary>
        /// Runs a program's entry point with the typed input and returns what it printed
        /// </summary>
        internal static string Run(Assembly program, string input)
        {
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            try
            {
                program.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the program's own exception rather than the reflection wrapper. Its
                // original stack trace is lost.
                throw ex.InnerException;
            }
            finally
            {
                // Restored in finally so a throwing program does not leave later tests on the fake
                // input and captured output.
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }
            return output.ToString();
        }
    }
}
