/*
 * Runs one of six console tests in which the injector is set up through Teach with an IInstructor
 * instead of fluent Accept chains. Each case creates a new QInjector, teaches it one instructor,
 * then validates every expression in ValidExpressionsSprint3 and prints PASSED or KO with the
 * exception message. Cases 1 to 4 use the instructor classes of this app; cases 5 and 6 pass the
 * injector's own BinaryInstructor and UnaryInstructor properties. No case calls Begin or End;
 * Teach is the only setup step before Validate.
 */
using System;
using QInjection.Injector;

namespace QInjection.TestApp
{
    class TestsSprint4
    {
        /// <summary>
        /// A testcase outside 1 to 6 matches no case and the method does nothing.
        /// </summary>
        internal void Run(int testcase)
        {

            QInjector injector;
            string expression;
            Exception exp;

            InstructorElementsSimple iExpSimple;
            InstructorNodesSimple iNodesSimple;
            InstructorElements iExp;
            InstructorNodes ins;
            switch(testcase)
            {
                case 1:
                 iExpSimple= new InstructorElementsSimple();
                 injector = new QInjector();
                 // A single Teach call takes the place of the whole Begin/Accept/End sequence used
                 // in TestsSprint3.
                 injector.Teach(iExpSimple);
                // testSets is declared in case 1 but assigned again in later cases, since switch
                // sections share one scope in C#.
                TestSets testSets = new TestSets();

                foreach(string expr in testSets.ValidExpressionsSprint3)
                {
                    expression = expr;

                    try
                    {
                        Console.Write(expression + "\t ::: ");
                        // Validate throws on a rejected expression; the catch prints the message
                        // and the loop goes on with the next expression.
                        injector.Validate(expression);
                        Console.WriteLine("PASSED");
                    }
                    catch(Exception ex)
                    {
                        exp = ex;
                        Console.WriteLine("KO " + exp.Message);
                    }
                }

                break;
                case 2:

                    iNodesSimple = new InstructorNodesSimple();
                    injector = new QInjector();
                    injector.Teach(iNodesSimple);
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

                    break;

                case 3:

                    // InstructorElements provides only element settings and returns empty node
                    // data, so this case checks element-based teaching alone.
                    iExp = new InstructorElements();
                    injector = new QInjector();
                    injector.Teach(iExp);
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

                    break;

                case 4:
                    // InstructorNodes provides only node settings, including the Argument node
                    // with its Reference restriction, and returns empty element data.
                    ins = new InstructorNodes();
                    injector = new QInjector();
                    injector.Teach(ins);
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

                    break;

                case 5:

                    ins = new InstructorNodes();
                    injector = new QInjector();
                    // The instructor passed to Teach is a property of the same injector being
                    // taught, read right after construction.
                    injector.Teach(injector.BinaryInstructor);
                  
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

                    break;

                case 6:

                    ins = new InstructorNodes();
                    injector = new QInjector();
                    // Same as case 5 but with the injector's UnaryInstructor property.
                    injector.Teach(injector.UnaryInstructor);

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

                    break;


            }
        }
    }
}
