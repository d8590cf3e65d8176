using System;
using System.Collections.Generic;
using System.Linq;
using QInjection.Injector;

namespace QInjection.TestApp
{
    class TestsSprint1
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
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARAMETER).As(Branch.NAME);
                        x.Validate();

                        var xes = x.WhereOn<int>(prov);

                        Console.WriteLine("Check 2");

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
                        x =
                        x.Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.MEMBERACCESS).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARAMETER).As(Branch.NAME)
                         .Support(Node.VARIABLE).As(Branch.OBJECT)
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
                        x =
                        x.Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.METHODCALL).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARAMETER).As(Branch.NAME);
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
                        WrappedIEnumerableInt32ProviderForInjector prov = new WrappedIEnumerableInt32ProviderForInjector();
                        prov.ProvideData();
                        var x = new QInjector("x => x.Count() == 1");
                        x =
                        x.Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.METHODCALL).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARAMETER).As(Branch.NAME);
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
                        var x = new QInjector("x == 1");
                        x =
                        x.Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARAMETER).As(Branch.NAME);
                        x.Validate();
                    }
                    break;
                case 11:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        var x = new QInjector("x += 1;");
                        x =
                        x.Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARAMETER).As(Branch.NAME);
                        x.Validate();
                    }
                    break;
                case 12:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        var x = new QInjector("Process(1)");
                        x =
                        x.Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARAMETER).As(Branch.NAME);
                        x.Validate();
                    }
                    break;
                case 13:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        var x = new QInjector("x => x > 1");
                        x =
                        x.Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARAMETER).As(Branch.NAME);
                        x.Validate();
                    }
                    break;
                case 14:
                    {
                        ProviderForInjector prov = new ProviderForInjector();
                        prov.ProvideData();
                        var x = new QInjector("x => x % 2 == 1");
                        x =
                        x.Support(Node.ANONYMOUS_METHOD).As(Branch.ROOT)
                         .Support(Node.BINARYEXPRESSION).As(Branch.BODY)
                         .Support(Node.VARIABLE).As(Branch.LEFT_BINARYEXPRESSION)
                         .Support(Node.CONSTANT).As(Branch.RIGHT_BINARYEXPRESSION)
                         .Support(Node.PARAMETER).As(Branch.NAME);
                        x.Validate();
                    }
                    break;
            }
        }
    }
}
