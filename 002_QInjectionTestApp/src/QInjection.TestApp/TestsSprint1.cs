/*
 * Runs one numbered scenario that builds a QInjector from a lambda text with Support/As
 * registrations and calls Validate with no argument. Cases 1 to 4 then filter a provider's data
 * with WhereOn<T>. They compare the number of returned items, counted with LINQ Count, against the
 * provider's CountOnes and print a pass or fail line. Cases 10 to 14 stop after Validate, each
 * with a text that differs from case 1 in one way. Nothing is wrapped in try/catch, so any
 * exception from the constructor, Validate or WhereOn leaves Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QInjection.Injector;

namespace QInjection.TestApp
{
    class TestsSprint1
    {
        /// <summary>
        /// testcase values other than 1 to 4 and 10 to 14 match no label, so Run returns without
        /// output.
        /// </summary>
        internal void Run(int testcase)
        {
            switch (testcase)
            {
                case 1:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        var x = new QInjector("x => x == 1");
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.IdentifierName).As(Branch.LeftMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.Parameter).As(Branch.Parameter);
                        // Validate is called without an argument here, unlike in TestsSprint2,
                        // which passes the text to Validate.
                        x.Validate();

                        // The type argument changes with the provider in each case: int here, then
                        // Int32Wrapper, IEnumerable<int> and WrappedIEnumerableInt32.
                        var xes = x.WhereOn<int>(prov);

                        Console.WriteLine("Check 2");

                        // Success needs exact equality: if CountOnes returns 3, xes must yield
                        // exactly 3 items. Count() from System.Linq is what walks xes here.
                        if (prov.CountOnes() != xes.Count())
                            Console.WriteLine("SQuery failed: eat my short!");
                        else Console.WriteLine("SQuery success: Woo Hoo!!!");
                    }
                    break;
                case 2:
                    {
                        WrappedProviderForInjector prov = new WrappedProviderForInjector();
                        prov.ProvideData();
                        var x = new QInjector("x => x.v == 1");
                        // x.v == 1 puts a member access on the left of ==, and the x before .v is
                        // registered as Expression.
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.MemberAccessExpression).As(Branch.LeftMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.Parameter).As(Branch.Parameter)
                         .Support(Node.IdentifierName).As(Branch.Expression)
                         ;
                        x.Validate();


                        var xes = x.WhereOn<Int32Wrapper>(prov);

                        Console.WriteLine("Check 2");

                        if (prov.CountOnes() != xes.Count())
                            Console.WriteLine("SQuery failed: eat my short!");
                        else Console.WriteLine("SQuery success: Woo Hoo!!!");
                    }
                    break;
                case 3:
                    {
                        IEnumerableProviderForInjector prov = new IEnumerableProviderForInjector();
                        prov.ProvideData();
                        var x = new QInjector("x => x.Count() == 1");
                        // In x.Count() == 1 the left side is a call. Only InvocationExpression is
                        // registered for it, with no IdentifierName or MemberAccessExpression
                        // entries.
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.InvocationExpression).As(Branch.LeftMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.Parameter).As(Branch.Parameter);
                        x.Validate();

                        var xes = x.WhereOn<IEnumerable<int>>(prov);

                        Console.WriteLine("Check 2");

                        if (prov.CountOnes() != xes.Count())
                            Console.WriteLine("SQuery failed: eat my short!");
                        else Console.WriteLine("SQuery success: Woo Hoo!!!");
                    }
                    break;
                case 4:
                    {
                        // Same text and registrations as case 3; only the provider and the WhereOn
                        // type argument change.
                        WrappedIEnumerableInt32ProviderForInjector prov = new WrappedIEnumerableInt32ProviderForInjector();
                        prov.ProvideData();
                        var x = new QInjector("x => x.Count() == 1");
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.InvocationExpression).As(Branch.LeftMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.Parameter).As(Branch.Parameter);
                        x.Validate();

                        var xes = x.WhereOn<WrappedIEnumerableInt32>(prov);

                        Console.WriteLine("Check 2");

                        if (prov.CountOnes() != xes.Count())
                            Console.WriteLine("SQuery failed: eat my short!");
                        else Console.WriteLine("SQuery success: Woo Hoo!!!");
                    }
                    break;
                case 10:
                    {
                        var prov = new ProviderForInjector();
                        prov.ProvideData();
                        // The text has no =>, so read as C# it is a bare comparison rather than a
                        // lambda, while the registrations match case 1.
                        var x = new QInjector("x == 1");
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.IdentifierName).As(Branch.LeftMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.Parameter).As(Branch.Parameter);
                        x.Validate();
                    }
                    break;
                case 11:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        // x += 1; is a compound-assignment statement with a trailing semicolon
                        // rather than a lambda.
                        var x = new QInjector("x += 1;");
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.IdentifierName).As(Branch.LeftMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.Parameter).As(Branch.Parameter);
                        x.Validate();
                    }
                    break;
                case 12:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        // Process(1) is a bare call, with no lambda and no parameter.
                        var x = new QInjector("Process(1)");
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.IdentifierName).As(Branch.LeftMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.Parameter).As(Branch.Parameter);
                        x.Validate();
                    }
                    break;
                case 13:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        // Registrations are identical to case 1; the only change in the text is >
                        // in place of ==.
                        var x = new QInjector("x => x > 1");
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.IdentifierName).As(Branch.LeftMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.Parameter).As(Branch.Parameter);
                        x.Validate();
                    }
                    break;
                case 14:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        // x % 2 == 1 reads as (x % 2) == 1, so the left side of == is itself a
                        // BinaryExpression, while only IdentifierName is registered for
                        // LeftMember.
                        var x = new QInjector("x => x % 2 == 1");
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.IdentifierName).As(Branch.LeftMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.Parameter).As(Branch.Parameter);
                        x.Validate();
                    }
                    break;
            }
        }
    }
}
