/*
 * Runs four Roslyn samples in order, each pausing for console input, then checks that SQuery and
 * the QInjector filter random 0/1 data to as many items as a direct count of ones.
 */
using System;
using System.Linq;
using Roslyn.Compilers.CSharp;
using Roslyn.Scripting.CSharp;
using Roslyn.Scripting;
using QInjection.Injector;

namespace RoslynTrainingConsole
{
    class Program
    {
        static void Main(string[] args)
        {
            new Sample1().Run();
            new Sample2().Run();
            new Sample3().Run();
            new Sample4().Run();

            //SQuery, the injector's forerunner
            DataProvider provider = new DataProvider();
            provider.ProvideData();
            // Each Support call ties a syntax node type of the lambda to the role it plays;
            // Validate runs after all Support calls and before any query is run.
            SQuery query = new SQuery("x => x == 1")
                .Support(typeof(SimpleLambdaExpressionSyntax), SQEC.Input)
                .Support(typeof(BinaryExpressionSyntax), SQEC.Expression)
                .Support(typeof(IdentifierNameSyntax), SQEC.LeftMember)
                .Support(typeof(LiteralExpressionSyntax), SQEC.RightMember);
            query.Validate();
            // Get and GenericGet are both compared with CountOnes; ProvideData ran only once, so
            // every count reads the same list.
            CheckCount(provider.CountOnes(), query.Get<int>(provider).Count());
            ISQueryResponse<int> response = query.GenericGet<int>(provider);
            CheckCount(provider.CountOnes(), response.GetIEnumerable().Count());

            //The injector
            ProviderForInjector prov = new ProviderForInjector();
            prov.ProvideData();
            QInjector injector = new QInjector("x => x == 1");
            injector.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                    .Support(Node.BinaryExpression).As(Branch.Body)
                    .Support(Node.IdentifierName).As(Branch.LeftMember)
                    .Support(Node.LiteralExpression).As(Branch.RightMember)
                    .Support(Node.Parameter).As(Branch.Parameter);
            injector.Validate();
            CheckCount(prov.CountOnes(), injector.WhereOn<int>(prov).Count());
        }

        /// <summary>
        /// Prints the same pass or fail line for both the SQuery and injector checks, so only the
        /// output order tells which check a line belongs to.
        /// </summary>
        static void CheckCount(int ones, int filtered)
        {
            if (ones != filtered)
                Console.WriteLine("SQuery failed: eat my short!");
            else Console.WriteLine("SQuery success: Woo Hoo!!!");
        }
    }
}
