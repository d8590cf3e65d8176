/*
 * Runs one numbered scenario that configures a QInjector through a fluent chain of Support, As,
 * WithOperator, WithName, WithArity, WithNameRegex and RefuseReference calls, then calls Validate
 * on a lambda text. Each chain's return value is assigned back to x, so Validate runs on whatever
 * the last call in the chain returns. Case 1 takes its text from the console and checks it against
 * a broad configuration. Cases 2 to 11 each pair a fixed text with a narrow configuration whose
 * Node and Branch pairs follow the shape of that text. Every Validate call is wrapped so that an
 * exception prints its message and Run returns normally.
 */
using System;
using QInjection.Injector;

namespace QInjection.TestApp
{
    /// <summary>
    /// Has no fields, so each Run call starts from a fresh QInjector built inside the chosen case,
    /// and nothing carries over between calls.
    /// </summary>
    class TestsSprint2
    {
        /// <summary>
        /// testcase selects the scenario; values other than 1 through 11 match no case label, and
        /// the method returns without output.
        /// </summary>
        internal void Run(int testcase)
        {
            switch (testcase)
            {
                case 1:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        // The constructor receives a text here, but the Validate call below is
                        // given the console line as its argument rather than being called with no
                        // argument.
                        var x = new QInjector("x => x == 1");
                        // A node type may be registered several times with different As targets:
                        // BinaryExpression appears for Body, Expression, LeftMember, RightMember
                        // and Condition. One Support may also carry several As calls in a row. The
                        // trailing Support lines name node types already listed and attach
                        // WithOperator, WithName, WithArity, WithNameRegex or RefuseReference to
                        // them; BinaryExpression gets five operators in one chain. The pattern
                        // ^[\w]{1,5} has no end anchor, so any name that begins with a word
                        // character matches it: Count and Item pass, and so would CountAll.
                        x =
                        x.Support(Node.SimpleLambdaExpression).As(Branch.Input)
                         .Support(Node.Parameter).As(Branch.Parameter)
                         .Support(Node.BinaryExpression).As(Branch.Body)
                         .Support(Node.PrefixUnaryExpression).As(Branch.Body)
                         .Support(Node.PostfixUnaryExpression).As(Branch.Body)
                         .Support(Node.ConditionalExpression).As(Branch.Body)
                         .Support(Node.ParenthesizedExpression).As(Branch.Body)
                         .Support(Node.BinaryExpression).As(Branch.Expression)
                         .Support(Node.PrefixUnaryExpression).As(Branch.Expression)
                         .Support(Node.PostfixUnaryExpression).As(Branch.Expression)
                         .Support(Node.ConditionalExpression).As(Branch.Expression)
                         .Support(Node.ParenthesizedExpression).As(Branch.Expression)
                         .Support(Node.IdentifierName).As(Branch.Expression)
                         .Support(Node.BinaryExpression).As(Branch.LeftMember)
                         .Support(Node.IdentifierName).As(Branch.LeftMember)
                         .Support(Node.InvocationExpression).As(Branch.LeftMember)
                         .Support(Node.ParenthesizedExpression).As(Branch.LeftMember)
                         .Support(Node.ConditionalExpression).As(Branch.LeftMember)
                         .Support(Node.MemberAccessExpression).As(Branch.LeftMember)
                         .Support(Node.BinaryExpression).As(Branch.RightMember)
                         .Support(Node.LiteralExpression).As(Branch.RightMember)
                         .Support(Node.ParenthesizedExpression).As(Branch.RightMember)
                         .Support(Node.IdentifierName).As(Branch.RightMember)
                         .Support(Node.ConditionalExpression).As(Branch.RightMember)
                         .Support(Node.IdentifierName).As(Branch.Condition).As(Branch.WhenFalse).As(Branch.WhenTrue)
                         .Support(Node.LiteralExpression).As(Branch.WhenTrue).As(Branch.WhenFalse)
                         .Support(Node.InvocationExpression).As(Branch.Condition).As(Branch.WhenFalse).As(Branch.WhenTrue)
                         .Support(Node.BinaryExpression).As(Branch.Condition).As(Branch.WhenFalse).As(Branch.WhenTrue)
                         .Support(Node.PrefixUnaryExpression).As(Branch.Condition).As(Branch.WhenFalse).As(Branch.WhenTrue)
                         .Support(Node.PostfixUnaryExpression).As(Branch.Condition).As(Branch.WhenFalse).As(Branch.WhenTrue)
                         .Support(Node.Argument).As(Branch.Argument)
                         .Support(Node.Argument).RefuseReference(Reference.Reference)
                         .Support(Node.PrefixUnaryExpression).WithOperator(Operator.LogicalNot)
                         .Support(Node.PostfixUnaryExpression).WithOperator(Operator.PlusPlus)
                         .Support(Node.BinaryExpression).WithOperator(Operator.Equals).WithOperator(Operator.GreaterThan).WithOperator(Operator.LessThan).WithOperator(Operator.LogicalAnd).WithOperator(Operator.Plus)
                         .Support(Node.InvocationExpression).WithName("Count").WithArity(2).WithNameRegex("^[\\w]{1,5}")
                         .Support(Node.MemberAccessExpression).WithName("Item").WithNameRegex("^[\\w]{1,5}")
                         ;
                        Console.WriteLine("Please enter lambda expression");
                        // ReadLine returns null once the input stream is closed, and that null is
                        // what Validate then receives.
                        string expression = Console.ReadLine();
                        try
                        {
                            x.Validate(expression);
                        }
                        catch (Exception ex)
                        {
                            // Exceptions of every type are caught here, and only Message is
                            // printed, so the exception type and stack trace are not shown; the
                            // same pattern repeats in each case below.
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 2:
                    {
                        // The parameterless constructor is used from here on, and the text goes
                        // straight to Validate instead.
                        var x = new QInjector();
                        // Only three registrations are made: the body of x => 1 is the literal 1,
                        // which is the node type given for Body.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.LiteralExpression).As(Branch.Body);
                        try
                        {
                            x.Validate("x => 1");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 3:
                    {
                        var x = new QInjector();
                        // Same as case 2, except that the Body node type is IdentifierName,
                        // because the body of x => x is the parameter name itself.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.IdentifierName).As(Branch.Body);
                        try
                        {
                            x.Validate("x => x");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 4:
                    {
                        var x = new QInjector();
                        // WithOperator(LogicalNot) follows As(Branch.Body) on the same Support.
                        // IdentifierName is given for Expression because in !x the operand x sits
                        // under the prefix operator.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.PrefixUnaryExpression).As(Branch.Body).WithOperator(Operator.LogicalNot)
                            .Support(Node.IdentifierName).As(Branch.Expression);
                        try
                        {
                            x.Validate("x => !x");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 5:
                    {
                        var x = new QInjector();
                        // For x == 1 the body is a single equality, with the identifier x on its
                        // left and the literal 1 on its right, which matches the two member
                        // registrations.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.BinaryExpression).As(Branch.Body).WithOperator(Operator.Equals)
                            .Support(Node.IdentifierName).As(Branch.LeftMember)
                            .Support(Node.LiteralExpression).As(Branch.RightMember)
                            ;
                        try
                        {
                            x.Validate("x => x == 1");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 6:
                    {
                        var x = new QInjector();
                        // In x ? 1 : 0 the condition is the identifier x and both outcomes are
                        // literals, so one LiteralExpression Support carries two As calls.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.ConditionalExpression).As(Branch.Body)
                            .Support(Node.IdentifierName).As(Branch.Condition)
                            .Support(Node.LiteralExpression).As(Branch.WhenTrue).As(Branch.WhenFalse);
                        try
                        {
                            x.Validate("x => x ? 1 : 0");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 7:
                    {
                        var x = new QInjector();
                        // WithName("item") uses the same spelling as the member in the text,
                        // x.item, and IdentifierName covers the x before the dot.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.MemberAccessExpression).As(Branch.Body).WithName("item")
                            .Support(Node.IdentifierName).As(Branch.Expression);
                        try
                        {
                            x.Validate("x => x.item");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 8:
                    {
                        var x = new QInjector();
                        // x.Check(x,x) passes two arguments, which is the count given to
                        // WithArity. Each argument holds the identifier x, hence the separate
                        // Argument and Expression entries.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.InvocationExpression).As(Branch.Body).WithName("Check").WithArity(2)
                            .Support(Node.Argument).As(Branch.Argument)
                            .Support(Node.IdentifierName).As(Branch.Expression);
                        try
                        {
                            x.Validate("x => x.Check(x,x)");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 9:
                    {
                        var x = new QInjector();
                        // By C# precedence, + binds tighter than ==, so x + 1 == 1 reads as (x +
                        // 1) == 1. The outer Equals has a Plus expression on its left and 1 on its
                        // right, and inside that x is on the left and 1 on the right. That is why
                        // both operators sit on the single BinaryExpression Support, and both
                        // BinaryExpression and IdentifierName are given for LeftMember.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.BinaryExpression).As(Branch.Body).WithOperator(Operator.Equals).WithOperator(Operator.Plus)
                            .Support(Node.LiteralExpression).As(Branch.RightMember)
                            .Support(Node.BinaryExpression).As(Branch.LeftMember)
                            .Support(Node.IdentifierName).As(Branch.LeftMember);
                        try
                        {
                            x.Validate("x => x + 1 == 1");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 10:
                    {
                        var x = new QInjector();
                        // The parentheses make the body a ParenthesizedExpression, so the ==
                        // comparison inside it is registered as Expression rather than Body.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.ParenthesizedExpression).As(Branch.Body)
                            .Support(Node.BinaryExpression).As(Branch.Expression).WithOperator(Operator.Equals)
                            .Support(Node.LiteralExpression).As(Branch.RightMember)
                            .Support(Node.IdentifierName).As(Branch.LeftMember);
                        try
                        {
                            x.Validate("x => (x == 1)");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 11:
                    {
                        var x = new QInjector();
                        // && is left-associative, so the body reads as ((x.Check(...) && !x) && (x
                        // + 1 == 2)). The outer && has another && on its left and a parenthesized
                        // comparison on its right. The inner && has the call on its left and !x on
                        // its right. Inside the call, the first argument is the conditional x ? x
                        // : 1 and the second is x + 1. No WithOperator calls appear in this case.
                        x = x
                            .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                            .Support(Node.Parameter).As(Branch.Parameter)
                            .Support(Node.BinaryExpression).As(Branch.Body)
                            .Support(Node.InvocationExpression).As(Branch.LeftMember)
                            .Support(Node.PrefixUnaryExpression).As(Branch.RightMember)
                            .Support(Node.ParenthesizedExpression).As(Branch.RightMember)
                            .Support(Node.BinaryExpression).As(Branch.LeftMember)
                            .Support(Node.LiteralExpression).As(Branch.RightMember)
                            .Support(Node.IdentifierName).As(Branch.LeftMember)
                            .Support(Node.IdentifierName).As(Branch.Expression)
                            .Support(Node.Argument).As(Branch.Argument)
                            .Support(Node.BinaryExpression).As(Branch.Expression)
                            .Support(Node.ConditionalExpression).As(Branch.Expression)
                            .Support(Node.IdentifierName).As(Branch.Condition)
                            .Support(Node.IdentifierName).As(Branch.WhenFalse)
                            .Support(Node.LiteralExpression).As(Branch.WhenTrue);
                        try
                        {
                            x.Validate("x => x.Check(x ? x : 1, x + 1) && !x && (x + 1 == 2)");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
            }
        }
    }
}
