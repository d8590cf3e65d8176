/*
 * Runs a console loop that reads a sprint number, then keeps reading test case numbers and hands
 * each one to a new test runner for that sprint, stopping at 0 or end of input. The four
 * IQProvider classes fill a private list with random 0/1 data in ProvideData and expose that same
 * list through QueryInjectorGetIEnumerable. ProvideData must run before a query or CountOnes has
 * anything to see. Each call appends to the list rather than replacing it.
 */
using QInjection.Injector;
using QInjection.Injector.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QInjection.TestApp
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            Boolean looping = true;
            int num_tests_sprint;
            String tests_sprint;
            // Repeats until the input parses as an integer. At end of input ReadLine yields null
            // and the loop exits, leaving num_tests_sprint at the 0 written by the failed
            // TryParse, so every later test number falls to the default case.
            do
            {
                Console.WriteLine("Select Sprint> ");
                tests_sprint = Console.ReadLine();
            } while (!Int32.TryParse(tests_sprint, out num_tests_sprint) && tests_sprint != null);
            do
            {
                Console.WriteLine("Test Case (0 to end)> ");
                String tests = Console.ReadLine();
                int num_tests;
                // In a do-while, continue jumps to the while check, so unparsable text reprompts
                // with looping still true. A null line is not skipped: TryParse has set num_tests
                // to 0, which ends the loop below.
                if (!Int32.TryParse(tests, out num_tests) && tests != null)
                    continue;
                if (num_tests != 0)
                    switch (num_tests_sprint)
                    {
                        case 1:
                            new TestsSprint1().Run(num_tests); break;
                        case 2:
                            new TestsSprint2().Run(num_tests); break;
                        case 3:
                            new TestsSprint3().Run(num_tests); break;
                        case 4:
                            new TestsSprint4().Run(num_tests); break;
                        // Sprint numbers other than 1 to 4 run nothing, but the loop keeps asking
                        // for test cases.
                        default:
                            break;
                    }
                else looping = false;
            } while (looping);
        }

    }

    public class ProviderForInjector : IQProvider<Int32>
    {
        public int CountOnes()
        {
            return data.Where(x => x == 1).Count();
        }

        List<Int32> data = new List<Int32>();
        /// <summary>
        /// Appends between 1 and 100 values, each 0 or 1. rand.Next(100) gives 0 to 99, and the
        /// &lt;= makes the loop run num_items + 1 times, so num_items 0 still adds one value.
        /// </summary>
        internal void ProvideData()
        {
            Random rand = new Random();
            int num_items = rand.Next(100);
            for (int i = 0; i <= num_items; i++)
                data.Add(rand.Next(2));
        }

        /// <summary>
        /// Returns the backing list object itself, so values added by a later ProvideData call show
        /// up through an enumerable handed out earlier.
        /// </summary>
        public IEnumerable<int> QueryInjectorGetIEnumerable()
        {
            return data;
        }

    }

    public class Int32Wrapper
    {
        private Int32 __val;
        public Int32 v
        {
            get { return __val; }
            set { __val = value; }
        }
    }

    public class WrappedProviderForInjector : IQProvider<Int32Wrapper>
    {
        public int CountOnes()
        {
            return data.Where(x => x.v == 1).Count();
        }

        List<Int32Wrapper> data = new List<Int32Wrapper>();
        internal void ProvideData()
        {
            Random rand = new Random();
            int num_items = rand.Next(100);
            for (int i = 0; i <= num_items; i++)
                data.Add(new Int32Wrapper { v = rand.Next(2) });
        }

        public IEnumerable<Int32Wrapper> QueryInjectorGetIEnumerable()
        {
            return data;
        }

    }


    public class IEnumerableProviderForInjector : IQProvider<IEnumerable<Int32>>
    {
        public int CountOnes()
        {
            // Counts sublists holding exactly one element, whatever its value. Sublists are either
            // empty or single, so this is the number of non-empty ones.
            return data.Where(x => x.Count() == 1).Count();
        }

        List<IEnumerable<Int32>> data = new List<IEnumerable<Int32>>();
        internal void ProvideData()
        {
            Random rand = new Random();
            int num_items = rand.Next(100);
            for (int i = 0; i <= num_items; i++)
            {
                // rand.Next(2) is 0 or 1, so each sublist is empty or holds one value of 0 or 1.
                int sub_num_items = rand.Next(2);
                List<Int32> sub_items = new List<Int32>();
                for (int j = 0; j < sub_num_items; j++ )
                    sub_items.Add(rand.Next(2));

                data.Add(sub_items);
            }
        }

        public IEnumerable<IEnumerable<Int32>> QueryInjectorGetIEnumerable()
        {
            return data;
        }

    }

    public class WrappedIEnumerableInt32
    {
        IEnumerable<int> __val;
        public IEnumerable<int> v
        {
            get
            {
                return __val;
            }
            set
            {
                __val = value;
            }
        }

        /// <summary>
        /// Delegates to Enumerable.Count on v, so v must be set first.
        /// </summary>
        public int Count()
        {
            return v.Count();
        }
    }

    public class WrappedIEnumerableInt32ProviderForInjector : IQProvider<WrappedIEnumerableInt32>
    {
        public int CountOnes()
        {
            return data.Where(x => x.Count() == 1).Count();
        }

        List<WrappedIEnumerableInt32> data = new List<WrappedIEnumerableInt32>();
        /// <summary>
        /// Fills a temporary IEnumerableProviderForInjector and wraps each of its sublists, so the
        /// wrappers share those list objects and follow the same 1-to-100 size rule.
        /// </summary>
        internal void ProvideData()
        {
            IEnumerableProviderForInjector lists = new IEnumerableProviderForInjector();
            lists.ProvideData();
            foreach (IEnumerable<Int32> list in lists.QueryInjectorGetIEnumerable())
                data.Add(new WrappedIEnumerableInt32 { v = list });
        }

        public IEnumerable<WrappedIEnumerableInt32> QueryInjectorGetIEnumerable()
        {
            return data;
        }

    }

}
