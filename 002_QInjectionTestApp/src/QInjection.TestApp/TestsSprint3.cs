/*
 * Runs one of three console tests of the fluent injector setup chosen by testcase. Each case
 * builds a QInjector by calling Begin, then a series of Accept or Support chains, then End, and
 * only afterwards calls Validate on lambda expression strings. Case 1 reads expressions from the
 * console until an empty line; cases 2 and 3 run the fixed ValidExpressionsSprint3 set and print
 * PASSED or KO with the exception message. Validate reports a rejection by throwing, and each
 * catch prints the message and moves on to the next expression.
 */
using System;
using System.Collections.Generic;
using QInjection.Injector;

namespace QInjection.TestApp
{
    class TestsSprint3
    {
        /// <summary>
        /// A testcase other than 1, 2 or 3 matches no case, so the method returns without doing
        /// anything.
        /// </summary>
        internal void Run(int testcase)
        {
            // These locals are shared by all three cases; each case assigns them again before
            // using them.
            ProviderForInjector provider;
            QInjector injector;
            string expression;
            Exception exp;

            switch (testcase)
            {
               
            case 1:
                #region TestCase 1 - Add Branches +  Composed by a Node and Refusals + Apply Restrictions + Validate expressions
                
                // The provider is built and ProvideData is called at the start of each case,
                // before the injector is created.
                provider = new ProviderForInjector();
                provider.ProvideData();


                injector = new QInjector();
                // Begin comes before any Accept call and End after the last one; Validate is only
                // called once End has run.
                injector.Begin();
                // Each Accept(...).AsBranch() result is stored back into injector, so the next
                // call works on the object the chain returned.
                injector = injector.Accept(Element.LiteralExpression).AsBranch();
                injector = injector.Accept(Element.BinaryExpression).AsBranch();
                injector = injector.Accept(Element.ParenthesizedExpression).AsBranch();
                injector = injector.Accept(Element.ConditionalExpression).AsBranch();
                injector = injector.Accept(Element.IdentifierName).AsBranch();
                injector = injector.Accept(Element.MemberAccessExpression).AsBranch();
                injector = injector.Accept(Element.InvocationExpression).AsBranch();
                injector = injector.Accept(Element.UnaryExpression).AsBranch();
                
                // Supports the Argument node while refusing Reference.Reference, matching the
                // Reference restriction InstructorNodes stores for Argument.
                injector = injector.Support(Node.Argument).RefuseReference(Reference.Reference);

               
                injector = injector.Accept(Element.BinaryExpression)
                    .WithOperator(Operator.Plus)
                    .WithOperator(Operator.Minus);


                // WithOperator is called five times with the same value, Operator.None.
                injector = injector.Accept(Element.LiteralExpression)
                    .WithOperator(Operator.None)
                    .WithOperator(Operator.None)
                    .WithOperator(Operator.None)
                    .WithOperator(Operator.None)
                    .WithOperator(Operator.None);

               
                // Asks for the name "Count", arity 2 and a name pattern of one to five leading
                // word characters for invocations.
                injector = injector.Accept(Element.InvocationExpression)
                    .WithName("Count")
                    .WithArity(2)
                    .WithNameRegex(@"^[\w]{1,5}");

                injector = injector.Accept(Element.MemberAccessExpression)
                    .WithName("Item")
                    .WithNameRegex(@"^[\w]{1,5}");

           
                injector.End();

     

                // Reads and validates one expression per pass until the user ends input.
                while (true)
                {
                    Console.WriteLine("Please enter lambda expression (return exit loop)>");
                    expression = Console.ReadLine();
                    // Console.ReadLine returns null at end of input and an empty string for a bare
                    // Enter; either one ends the loop.
                    if (string.IsNullOrEmpty(expression))
                        break;
                    try
                    {
                        // A rejected expression makes Validate throw; the catch only prints the
                        // message, so the loop keeps asking for more input.
                        injector.Validate(expression);
                    }
                    catch (Exception ex)
                    {
                        exp = ex;
                        Console.WriteLine("Exception: {0}", exp.Message);
                    }
                    

                }
            #endregion
            break;
            case 2:
            #region TestCase 2 - Validate without function - only valid expressions 
                
                provider = new ProviderForInjector();
                provider.ProvideData();


                injector = new QInjector();
                injector.Begin();
                injector = injector.Accept(Element.LiteralExpression).AsBranch();
                injector = injector.Accept(Element.BinaryExpression).AsBranch();
                injector = injector.Accept(Element.ParenthesizedExpression).AsBranch();
                injector = injector.Accept(Element.ConditionalExpression).AsBranch();
                injector = injector.Accept(Element.IdentifierName).AsBranch();
                injector = injector.Accept(Element.MemberAccessExpression).AsBranch();
                injector = injector.Accept(Element.InvocationExpression).AsBranch();
                injector = injector.Accept(Element.UnaryExpression).AsBranch();
                
                // Case 2 repeats the case 1 setup except for the operator and name restrictions
                // below, which match the values InstructorElements and InstructorNodes store.
                injector = injector.Support(Node.Argument).RefuseReference(Reference.Reference);

               
                // Binary expressions allow the same four operators that the instructors list:
                // Plus, Minus, Product and None.
                injector = injector.Accept(Element.BinaryExpression)
                    .WithOperator(Operator.Plus)
                    .WithOperator(Operator.Minus)
                    .WithOperator(Operator.Product)
                    .WithOperator(Operator.None);

                // One Accept(...).WithOperator call per enum value, so literals end up with every
                // Operator, the same set InstructorElements adds with its own loop.
                foreach (object o in Enum.GetValues(typeof(Operator)))
                {
                    Operator op = (Operator)o;
                    injector = injector.Accept(Element.LiteralExpression)
                        .WithOperator(op);
                }

               
                injector = injector.Accept(Element.InvocationExpression)
                    .WithName("Check")
                    .WithArity(2)
                    .WithNameRegex(@"^[\w]{1,5}");

                injector = injector.Accept(Element.MemberAccessExpression)
                    .WithName("item")
                    .WithNameRegex(@"^[\w]{1,5}");

           
                injector.End();

                // ValidExpressionsSprint3 is meant to hold only valid expressions, so any KO line
                // in cases 2 and 3 marks an expression this setup rejects.
                TestSets testSets = new TestSets();

                foreach(string expr in testSets.ValidExpressionsSprint3)
                {
                    expression = expr;

                    try
                    {
                        // The expression is written before validation so that the PASSED or KO
                        // result lands on the same console line.
                        Console.Write(expression + "\t ::: ");
                        injector.Validate(expression);
                        Console.WriteLine("PASSED");
                    }
                    catch(Exception ex)
                    {
                        exp = ex;
                        Console.WriteLine("KO " + exp.Message);
                    }
                }


                #endregion
                break;

            case 3:
                #region TestCase 3 - Validate without function - only valid expressions - Multiple Operator
                provider = new ProviderForInjector();
                provider.ProvideData();


                injector = new QInjector();
                injector.Begin();
                injector = injector.Accept(Element.LiteralExpression).AsBranch();
                injector = injector.Accept(Element.BinaryExpression).AsBranch();
                injector = injector.Accept(Element.ParenthesizedExpression).AsBranch();
                injector = injector.Accept(Element.ConditionalExpression).AsBranch();
                injector = injector.Accept(Element.IdentifierName).AsBranch();
                injector = injector.Accept(Element.MemberAccessExpression).AsBranch();
                injector = injector.Accept(Element.InvocationExpression).AsBranch();
                injector = injector.Accept(Element.UnaryExpression).AsBranch();

                injector = injector.Support(Node.Argument).RefuseReference(Reference.Reference);


                // Case 3 allows operators by category here instead of naming each one.
                injector = injector.Accept(Element.BinaryExpression)
                    .WithOperators(OperatorCategory.Mathematical);


                // Collects every Operator value into a list, so literals get all operators in a
                // single WithOperators call rather than one call per value as in case 2.
                List<Operator> oFoundForOperand = new List<Operator>();
                foreach (object o in Enum.GetValues(typeof(Operator)))
                {
                    Operator op = (Operator)o;
                    oFoundForOperand.Add(op);                  
                }
                injector = injector.Accept(Element.LiteralExpression)
                        .WithOperators(oFoundForOperand);

                injector = injector.Accept(Element.InvocationExpression)
                    .WithName("Check")
                    .WithArity(2)
                    .WithNameRegex(@"^[\w]{1,5}");

                injector = injector.Accept(Element.MemberAccessExpression)
                    .WithName("item")
                    .WithNameRegex(@"^[\w]{1,5}");


                injector.End();

                // The same expression set as case 2 is run, so the two cases can be compared line
                // by line.
                testSets = new TestSets();

                foreach (string expr in testSets.ValidExpressionsSprint3)
                {
                    expression = expr;

                    try
                    {
                        Console.Write(expression + "\t ::: ");
                        injector.Validate(expression);
                        Console.WriteLine("PASSED");
                    }
                    catch (Exception ex)
                    {
                        exp = ex;
                        Console.WriteLine("KO " + exp.Message);
                    }
                }


                #endregion
                break;
            }
        }       
    }
}
