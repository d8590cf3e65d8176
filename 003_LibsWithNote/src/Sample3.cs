/*
 * DataContanier is filled with random zeros and ones and becomes the host object of a script
 * session. Run first parses and dumps two source strings, then in the session imports namespaces,
 * calls CountOnes, compiles the Executor class, and passes Values to its Where method, printing
 * the count and each item returned. Any exception along the way is caught and only its message is
 * printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Roslyn.Scripting.CSharp;
using Roslyn.Scripting;
using Roslyn.Compilers;
using Roslyn.Compilers.CSharp;



namespace RoslynTrainingConsole
{
    public class DataContanier
    {
        //We put in buffers

        public List<int> Values
        {
            // Returns the live list, so a script reading Values sees the same items CountOnes
            // counts.
            get { return data; }
            
        }

        private List<int> data = new List<int>();


        public DataContanier()
        {
            Random r = new Random();
            // Next(100) gives 0 to 99 and the loop includes n, so the list holds 1 to 100 items.
            int n = r.Next(100);
            for (int i = 0; i <= n; i++)
            {
                data.Add(r.Next(2));
            }
        }
        public void CountOnes()
        {

            Console.WriteLine(string.Format("Ones: {0}", data.Where(x => x == 1).Count()));
            

        }

        public void DumpContainer()
        {
            foreach (int i in data)
            {
                Console.WriteLine(i);
            }
        }
       

    }
    class Sample3
    {
       
        public void Run()
        {
           
            try
            {
                //Building a Wrapper NameSpace and class and pasting the snippet to execute

                string executablecode = string.Empty;
                //Snippet Code to Execute
                string snippet = "x => x == 1";

                //Tempate of the code to execute

                string code = @"        
                                namespace WrapperNameSpace
                                {
                                    class WrapperClass
                                    {
                                        static void WrapperMethod()
                                        {
                                            x => x == 1
                                        }
                                    }
                                }";


                //Create a tree




                SyntaxTree tree = SyntaxTree.ParseText(code);
                // The template puts a lambda where a statement goes; this tree is only dumped,
                // never compiled or run.
                tree.Dump();
                //Change the code to execute

                executablecode = @"
                    public class Executor
                    {
                        public System.Collections.Generic.IEnumerable<int> Where(System.Collections.Generic.IList<int> list)
                        {
                            return list.Where(x => x == 1).ToList();
                        }
                    }
                ";

               SyntaxTree newTree = SyntaxTree.ParseText(executablecode);
               newTree.Dump();

                //New Data Container

               DataContanier target = new DataContanier();

               //If I want to run it in the script call the methods on incoming object or create another scriptengine
               
                ScriptEngine engine = new ScriptEngine();
                // Passing target with its type as host object lets script code call CountOnes and
                // read Values without a receiver.
                Session session = engine.CreateSession(target, typeof(DataContanier));
                session.AddReference("System");
                session.AddReference("System.Core");
                
                session.AddReference("System.Data");
                session.AddReference("System.Data.Linq");
                // The running assembly is referenced so the script can bind to DataContanier's
                // members.
                session.AddReference(target.GetType().Assembly.Location);
                session.ImportNamespace("System.Collections.Generic");
                session.Execute("using System.Collections.Generic;");
                // Must run before the Executor code, whose Where method calls the LINQ Where and
                // ToList on an IList<int>.
                session.Execute("using System.Linq;");
                
                // Prints the count of ones from the host object, which the filtered count below
                // should equal.
                session.Execute("CountOnes();");


                session.Execute(executablecode);
                session.Execute("var executor = new Executor();");

                var o = session.Execute("executor.Where(Values);");
                // The cast holds because Executor.Where returns the result of ToList, which is a
                // List<int>.
                var p = (List<int>)o;
                Console.WriteLine(string.Format("Filtered ones are:{0}", p.Count()));
                //Filtered Ones Printing

                foreach (int i in p)
                {
                    Console.WriteLine(i);
                }
                Console.ReadLine();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: {0}", ex.Message);
            }
     }
    }
}
