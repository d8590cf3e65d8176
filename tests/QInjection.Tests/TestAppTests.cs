/*
 * Drives the TestApp console program by feeding menu choices as typed lines through
 * ConsoleProgram.Run and checking its output or the exception that escapes it. Each input names a
 * sprint, then test case numbers, and ends with 0. The Console collection keeps these tests from
 * running alongside other tests that swap the console.
 */
using System;
using System.Linq;
using System.Reflection;
using QInjection.TestApp;
using Xunit;

namespace QInjection.Tests
{
    [Collection("Console")]
    public class TestAppTests
    {
        /// <summary>
        /// The program's assembly is found through a type it contains.
        /// </summary>
        static readonly Assembly TestApp = typeof(ProviderForInjector).Assembly;

        static string Run(string input)
        {
            return ConsoleProgram.Run(TestApp, input);
        }

        [Fact]
        public void Sprint1FiltersEachProvider()
        {
            // Sprint 1 runs cases 1 to 4, and each of the four must print the success line once.
            string output = Run("1\n1\n2\n3\n4\n0\n");

            Assert.Equal(4, output.Split('\n').Count(l => l.Trim() == "SQuery success: Woo Hoo!!!"));
        }

        [Fact]
        public void Sprint1RefusedInputsStopWithTheLibrarysMessage()
        {
            // These exceptions reach the test because ConsoleProgram.Run rethrows the inner
            // exception of the entry-point call.
            Assert.Equal("Node Roslyn.Compilers.CSharp.BinaryExpressionSyntax is not recognized as Input Branch",
                Assert.Throws<Exception>(() => Run("1\n10\n0\n")).Message);
            Assert.Equal("Node Roslyn.Compilers.CSharp.BinaryExpressionSyntax is not recognized as LeftMember Branch",
                Assert.Throws<Exception>(() => Run("1\n14\n0\n")).Message);
        }

        [Fact]
        public void Sprint2AcceptsAndRefuses()
        {
            Assert.DoesNotContain("Exception", Run("2\n5\n0\n"));
            // Sprint 2 prints a refusal as "Exception: ..." in its output instead of letting it
            // escape.
            Assert.Contains("Exception: Node Roslyn.Compilers.CSharp.LiteralExpressionSyntax is not recognized as WhenFalse Branch", Run("2\n11\n0\n"));
        }

        [Fact]
        public void Sprint3PrintsEachExpressionOfTheTestSet()
        {
            string output = Run("3\n2\n0\n");

            Assert.Contains("x => x + 1\t ::: PASSED", output);
            Assert.Contains("x => x == 1\t ::: KO Operator Equals not supported for node Roslyn.Compilers.CSharp.BinaryExpressionSyntax", output);
        }

        /// <summary>
        /// Each case has an expression that must print PASSED and an optional one that must print
        /// KO; null means no KO line at all.
        /// </summary>
        [Theory]
        [InlineData("1", "x => x.Check(x.Check(x ? x.Check(x ? x : 1, x + 1) : 1, x + 1) ? x : 1, x + 1) && !x && (x + 1 == 2)", null)]
        [InlineData("2", "x => x == 1", "x => x + 1")]
        [InlineData("3", "x => x + 1", "x => x == 1")]
        [InlineData("4", "x => x + 1", "x => x--")]
        [InlineData("5", "x => x + 1", "x => !x")]
        [InlineData("6", "x => !x", "x => x + 1")]
        public void Sprint4TeachesEachWay(string testcase, string passed, string refused)
        {
            string output = Run("4\n" + testcase + "\n0\n");

            Assert.Contains(passed + "\t ::: PASSED", output);
            if (refused == null)
                Assert.DoesNotContain("\t ::: KO ", output);
            else
                Assert.Contains(refused + "\t ::: KO ", output);
        }
    }
}
