using System;
using System.Collections.Generic;
using QInjection.Injector;

namespace QInjection.TestApp
{
    class TestsSprint3
    {
        internal void Run(int testcase)
        {
            ProviderForInjector provider;
            QInjector injector;
            string expression;
            Exception exp;

            switch (testcase)
            {
               
            case 1:
                #region TestCase 1 - Add Branches +  Composed by a Node and Refusals + Apply Restrictions + Validate expressions
                
                provider = new ProviderForInjector();
                provider.ProvideData();


                injector = new QInjector();
                injector.Begin();
                injector = injector.Accept(Element.Operand).AsBranch();
                injector = injector.Accept(Element.Operator).AsBranch();
                injector = injector.Accept(Element.Parentheses).AsBranch();
                injector = injector.Accept(Element.Quantifier).AsBranch();
                injector = injector.Accept(Element.Field).AsBranch();
                injector = injector.Accept(Element.QuantifierField).AsBranch();
                injector = injector.Accept(Element.QuantifierPointer).AsBranch();
                injector = injector.Accept(Element.Function).AsBranch();
                
                injector = injector.Support(Node.Root).RefuseReference(Reference.Pointer);

               
                injector = injector.Accept(Element.Operator)
                    .WithOperator(Operator.Addition)
                    .WithOperator(Operator.Subtraction);


                injector = injector.Accept(Element.Operand)
                    .WithOperator(Operator.NumericValue)
                    .WithOperator(Operator.StringValue)
                    .WithOperator(Operator.BooleanValue)
                    .WithOperator(Operator.DateValue)
                    .WithOperator(Operator.MultipleNumericValues);

               
                injector = injector.Accept(Element.QuantifierPointer)
                    .WithName("Count")
                    .WithArity(2)
                    .WithNameRegex(@"^[\w]{1,5}");

                injector = injector.Accept(Element.QuantifierField)
                    .WithName("Item")
                    .WithNameRegex(@"^[\w]{1,5}");

           
                injector.End();

     

                while (true)
                {
                    Console.WriteLine("Please enter lambda expression (return exit loop)>");
                    expression = Console.ReadLine();
                    if (string.IsNullOrEmpty(expression))
                        break;
                    try
                    {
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
                injector = injector.Accept(Element.Operand).AsBranch();
                injector = injector.Accept(Element.Operator).AsBranch();
                injector = injector.Accept(Element.Parentheses).AsBranch();
                injector = injector.Accept(Element.Quantifier).AsBranch();
                injector = injector.Accept(Element.Field).AsBranch();
                injector = injector.Accept(Element.QuantifierField).AsBranch();
                injector = injector.Accept(Element.QuantifierPointer).AsBranch();
                injector = injector.Accept(Element.Function).AsBranch();
                
                injector = injector.Support(Node.Root).RefuseReference(Reference.Pointer);

               
                injector = injector.Accept(Element.Operator)
                    .WithOperator(Operator.Addition)
                    .WithOperator(Operator.Subtraction)
                    .WithOperator(Operator.Multiplication)
                    .WithOperator(Operator.OpenParenthesis);

                foreach (object o in Enum.GetValues(typeof(Operator)))
                {
                    Operator op = (Operator)o;
                    injector = injector.Accept(Element.Operand)
                        .WithOperator(op);
                }

               
                injector = injector.Accept(Element.QuantifierPointer)
                    .WithName("Check")
                    .WithArity(2)
                    .WithNameRegex(@"^[\w]{1,5}");

                injector = injector.Accept(Element.QuantifierField)
                    .WithName("item")
                    .WithNameRegex(@"^[\w]{1,5}");

           
                injector.End();

                TestSets testSets = new TestSets();

                foreach(string expr in testSets.ValidExpressionsSprint3)
                {
                    expression = expr;

                    try
                    {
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
                injector = injector.Accept(Element.Operand).AsBranch();
                injector = injector.Accept(Element.Operator).AsBranch();
                injector = injector.Accept(Element.Parentheses).AsBranch();
                injector = injector.Accept(Element.Quantifier).AsBranch();
                injector = injector.Accept(Element.Field).AsBranch();
                injector = injector.Accept(Element.QuantifierField).AsBranch();
                injector = injector.Accept(Element.QuantifierPointer).AsBranch();
                injector = injector.Accept(Element.Function).AsBranch();

                injector = injector.Support(Node.Root).RefuseReference(Reference.Pointer);


                injector = injector.Accept(Element.Operator)
                    .WithOperators(OperatorCategory.Arithmetic);


                List<Operator> oFoundForOperand = new List<Operator>();
                foreach (object o in Enum.GetValues(typeof(Operator)))
                {
                    Operator op = (Operator)o;
                    oFoundForOperand.Add(op);                  
                }
                injector = injector.Accept(Element.Operand)
                        .WithOperators(oFoundForOperand);

                injector = injector.Accept(Element.QuantifierPointer)
                    .WithName("Check")
                    .WithArity(2)
                    .WithNameRegex(@"^[\w]{1,5}");

                injector = injector.Accept(Element.QuantifierField)
                    .WithName("item")
                    .WithNameRegex(@"^[\w]{1,5}");


                injector.End();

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
