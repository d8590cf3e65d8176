/*
 * Tests the RoslynTrainingConsole program: the full output of its entry point, the refusals of
 * SQuery.Validate, and filtering through GenericGet. BinaryQuery builds a query that allows a
 * lambda input, binary or prefix unary expressions, an identifier on the left and a literal on the
 * right. The Console collection keeps the program run from overlapping other console-swapping
 * tests.
 */
using System;
using System.Linq;
using Roslyn.Compilers.CSharp;
using RoslynTrainingConsole;
using Xunit;

namespace QInjection.Tests
{
    [Collection("Console")]
    public class TrainingConsoleTests
    {
        static SQuery BinaryQuery(string expression)
        {
            return new SQuery(expression)
                .Support(typeof(SimpleLambdaExpressionSyntax), SQEC.Input)
                .Support(typeof(BinaryExpressionSyntax), SQEC.Expression)
                .Support(typeof(PrefixUnaryExpressionSyntax), SQEC.Expression)
                .Support(typeof(IdentifierNameSyntax), SQEC.LeftMember)
                .Support(typeof(LiteralExpressionSyntax), SQEC.RightMember);
        }

        [Fact]
        public void ProgramRunsSamplesSQueryAndInjector()
        {
            // The program reads no input here, and each line loses a trailing carriage return so
            // that exact matches work with either line ending.
            string[] lines = ConsoleProgram.Run(typeof(DataProvider).Assembly, "").Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

            Assert.Contains("Modifier::static", lines);
            Assert.Contains("Return Type::void", lines);
            Assert.Contains("Identifier::Main", lines);
            Assert.Contains("Parameter Type::string[]::ArrayType", lines);
            Assert.Contains("Parameter Identifier::args", lines);
            Assert.Contains("Analyzing Class::Test", lines);
            Assert.Contains("Error:: Singleton class with instance variables", lines);
            // The test reads whatever follows "Ones: " and requires the same text after "Filtered
            // ones are:".
            string ones = lines.Single(l => l.StartsWith("Ones: ")).Substring("Ones: ".Length);
            Assert.Contains("Filtered ones are:" + ones, lines);
            Assert.Contains("The result of the calculation is 6", lines);
            // Three separate runs must reach SQuery's success line.
            Assert.Equal(3, lines.Count(l => l == "SQuery success: Woo Hoo!!!"));
        }

        [Fact]
        public void SQueryValidateRefusesWhatIsOutsideItsCapabilities()
        {
            BinaryQuery("x => x == 1").Validate();

            Assert.Equal("Unknown Input Capability", Assert.Throws<Exception>(() => BinaryQuery("x == 1").Validate()).Message);
            // "x.y" on the left is a member access, which BinaryQuery does not list as LeftMember.
            Assert.Equal("Unknown LeftMember Capability", Assert.Throws<Exception>(() => BinaryQuery("x => x.y == 1").Validate()).Message);
            Assert.Equal("Unknown RightMember Capability", Assert.Throws<Exception>(() => BinaryQuery("x => x == x").Validate()).Message);
            // "!x" passes the capability checks as Expression, but Validate accepts only binary
            // bodies.
            Assert.Equal("Only binary expression are supported", Assert.Throws<Exception>(() => BinaryQuery("x => !x").Validate()).Message);
        }

        [Fact]
        public void SQueryGenericGetReturnsTheFilteredItems()
        {
            var provider = new DataProvider();
            provider.ProvideData();

            ISQueryResponse<int> response = BinaryQuery("x => x == 1").GenericGet<int>(provider);

            // The response must hold as many 1 values as the provider reports through CountOnes.
            Assert.Equal(Enumerable.Repeat(1, provider.CountOnes()), response.GetIEnumerable());
            // "1 == x" puts a literal on the left, and Get refuses it the same way Validate does.
            Assert.Equal("Unknown LeftMember Capability", Assert.Throws<Exception>(() => BinaryQuery("x => 1 == x").Get<int>(provider)).Message);
        }
    }
}
