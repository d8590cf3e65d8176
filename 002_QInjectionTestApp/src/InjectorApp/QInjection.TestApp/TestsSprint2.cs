using System;
using QInjection.Injector;

namespace QInjection.TestApp
{
    class TestsSprint2
    {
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
                        x.Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                         .Support(Node.PARAMETER).As(Branch.NAME)
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.UNARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.POSTFIX_UNARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.TERNARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.PARENTHESIZEDEXPRESSION).As(Branch.BODY)
                         .Support(Node.BINARYEXPRESSION).As(Branch.OBJECT)
                         .Support(Node.UNARYEXPRESSION).As(Branch.OBJECT)
                         .Support(Node.POSTFIX_UNARYEXPRESSION).As(Branch.OBJECT)
                         .Support(Node.TERNARYEXPRESSION).As(Branch.OBJECT)
                         .Support(Node.PARENTHESIZEDEXPRESSION).As(Branch.OBJECT)
                         .Support(Node.VARIABLE).As(Branch.OBJECT)
                         .Support(Node.BINARYEXPRESSION).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.METHODCALL).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.PARENTHESIZEDEXPRESSION).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.TERNARYEXPRESSION).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.MEMBERACCESS).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.BINARYEXPRESSION).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARENTHESIZEDEXPRESSION).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.VARIABLE).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.TERNARYEXPRESSION).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.VARIABLE).As(Branch.CONDITION_TERNARYEXPRESSION).As(Branch.NEGATIVE_TERNARYEXPRESSION).As(Branch.POSITIVE_TERNARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.POSITIVE_TERNARYEXPRESSION).As(Branch.NEGATIVE_TERNARYEXPRESSION)
                         .Support(Node.METHODCALL).As(Branch.CONDITION_TERNARYEXPRESSION).As(Branch.NEGATIVE_TERNARYEXPRESSION).As(Branch.POSITIVE_TERNARYEXPRESSION)
                         .Support(Node.BINARYEXPRESSION).As(Branch.CONDITION_TERNARYEXPRESSION).As(Branch.NEGATIVE_TERNARYEXPRESSION).As(Branch.POSITIVE_TERNARYEXPRESSION)
                         .Support(Node.UNARYEXPRESSION).As(Branch.CONDITION_TERNARYEXPRESSION).As(Branch.NEGATIVE_TERNARYEXPRESSION).As(Branch.POSITIVE_TERNARYEXPRESSION)
                         .Support(Node.POSTFIX_UNARYEXPRESSION).As(Branch.CONDITION_TERNARYEXPRESSION).As(Branch.NEGATIVE_TERNARYEXPRESSION).As(Branch.POSITIVE_TERNARYEXPRESSION)
                         .Support(Node.ARGUMENTS).As(Branch.ARGUMENTS)
                         .Support(Node.ARGUMENTS).RefuseReference(Reference.FIELD)
                         .Support(Node.UNARYEXPRESSION).WithOperator(Operator.NOT)
                         .Support(Node.POSTFIX_UNARYEXPRESSION).WithOperator(Operator.INCREMENT)
                         .Support(Node.BINARYEXPRESSION).WithOperator(Operator.EQUALITY).WithOperator(Operator.GREATER_THAN).WithOperator(Operator.LESS_THAN).WithOperator(Operator.AND).WithOperator(Operator.ADD)
                         .Support(Node.METHODCALL).WithName("Count").WithArity(2).WithNameRegex("^[\\w]{1,5}")
                         .Support(Node.MEMBERACCESS).WithName("Item").WithNameRegex("^[\\w]{1,5}")
                         ;
                        Console.WriteLine("Please enter lambda expression");
                        string expression = Console.ReadLine();
                        try
                        {
                            x.Validate(expression);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception: {0}", ex.Message);
                        }
                    }
                    break;
                case 2:
                    {
                        var x = new QInjector();
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.CONSTANT).As(Branch.BODY);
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
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.VARIABLE).As(Branch.BODY);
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
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.UNARYEXPRESSION).As(Branch.BODY).WithOperator(Operator.NOT)
                            .Support(Node.VARIABLE).As(Branch.OBJECT);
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
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.BINARYEXPRESSION).As(Branch.BODY).WithOperator(Operator.EQUALITY)
                            .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION)
                            .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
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
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.TERNARYEXPRESSION).As(Branch.BODY)
                            .Support(Node.VARIABLE).As(Branch.CONDITION_TERNARYEXPRESSION)
                            .Support(Node.CONSTANT).As(Branch.POSITIVE_TERNARYEXPRESSION).As(Branch.NEGATIVE_TERNARYEXPRESSION);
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
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.MEMBERACCESS).As(Branch.BODY).WithName("item")
                            .Support(Node.VARIABLE).As(Branch.OBJECT);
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
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.METHODCALL).As(Branch.BODY).WithName("Check").WithArity(2)
                            .Support(Node.ARGUMENTS).As(Branch.ARGUMENTS)
                            .Support(Node.VARIABLE).As(Branch.OBJECT);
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
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.BINARYEXPRESSION).As(Branch.BODY).WithOperator(Operator.EQUALITY).WithOperator(Operator.ADD)
                            .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                            .Support(Node.BINARYEXPRESSION).As(Branch.LEFT_BINARYEXPRESSION)
                            .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION);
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
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.PARENTHESIZEDEXPRESSION).As(Branch.BODY)
                            .Support(Node.BINARYEXPRESSION).As(Branch.OBJECT).WithOperator(Operator.EQUALITY)
                            .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                            .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION);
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
                        x = x
                            .Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                            .Support(Node.PARAMETER).As(Branch.NAME)
                            .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                            .Support(Node.METHODCALL).As(Branch.LEFT_BINARYEXPRESSION)
                            .Support(Node.UNARYEXPRESSION).As(Branch.RIGHT_BINARYEXPRESSION)
                            .Support(Node.PARENTHESIZEDEXPRESSION).As(Branch.RIGHT_BINARYEXPRESSION)
                            .Support(Node.BINARYEXPRESSION).As(Branch.LEFT_BINARYEXPRESSION)
                            .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                            .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION)
                            .Support(Node.VARIABLE).As(Branch.OBJECT)
                            .Support(Node.ARGUMENTS).As(Branch.ARGUMENTS)
                            .Support(Node.BINARYEXPRESSION).As(Branch.OBJECT)
                            .Support(Node.TERNARYEXPRESSION).As(Branch.OBJECT)
                            .Support(Node.VARIABLE).As(Branch.CONDITION_TERNARYEXPRESSION)
                            .Support(Node.VARIABLE).As(Branch.NEGATIVE_TERNARYEXPRESSION)
                            .Support(Node.CONSTANT).As(Branch.POSITIVE_TERNARYEXPRESSION);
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
