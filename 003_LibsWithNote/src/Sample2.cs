/*
 * Checks each class in a fixed source for singleton shape: CheckSingletonClass calls CollectData
 * and then AnalyzeData, which reads four fields and prints one verdict. The walk in Run handles
 * classes inside top-level namespaces and classes at top level, using one checker for all of them.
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
    partial class Sample2
    {
        public partial class SingletonClassChecker
        {
            /// <summary>
            /// Read by AnalyzeData: a static class skips every other check.
            /// </summary>
            bool isStatic=false;
            List<string> propertyFieldTypes = new List<string>();
            List<string> methodStaticNonStatic = new List<string>();
            /// <summary>
            /// Any count above zero stops analysis with the non-private constructor message.
            /// </summary>
            int nonPrivateCnstrCounter=0;

            /// <summary>
            /// AnalyzeData reads only the four fields and uses the syntax node just for its name,
            /// so CollectData is called first.
            /// </summary>
            public void CheckSingletonClass(ClassDeclarationSyntax cds)
            {
               CollectData(cds);

               AnalyzeData(cds);
            }

            private void AnalyzeData(Roslyn.Compilers.CSharp.ClassDeclarationSyntax cds)
            {
                Console.WriteLine("Analyzing Class::" + cds.Identifier);
                // Checks run in a fixed order and the first that applies returns: static class,
                // then non-private constructors, then all-static methods, then the field types.
                if (isStatic)
                {
                    Console.WriteLine ("Static Class.Singleton check is not required");
                    return;
                }
                if (nonPrivateCnstrCounter>0)
                {
                    Console.WriteLine("Has non private constructor.Not a valid singleton.Singleton check is not required");
                    return;
                }

                // Counts entries equal to "static"; if methodStaticNonStatic is empty, staticCount
                // and Count are both 0, so the all-static warning is printed.
                int staticCount = methodStaticNonStatic.Where(p => p.Equals("static")).Count();

           //If all methods are static 

                if (staticCount == methodStaticNonStatic.Count)
                {
                    Console.WriteLine("Warning::All methods are static.Mark the class as static.Singleton not required.");
                   
                    return;

                }
                //If any variable of the referenced type (class) exists then instance singleton variable is not present
                
                if (propertyFieldTypes.Where(p=>!p.Equals(cds.Identifier.ToString())).Count() >0)
                {
                    Console.WriteLine("Error:: Singleton class with instance variables");
                }
                //More than one instance variable of the class
                else if (propertyFieldTypes.Where(p => p.Equals(cds.Identifier.ToString())).Count () > 1)
                {
                    Console.WriteLine("Error:: Singleton class with instance variables");
                    
                }

                
               

               
            }

           
        }

        

        

        public void Run()
        {
            //Reading Sample Source and Compiling Code

             SyntaxTree tree = SyntaxTree.ParseText(@"namespace RoslynCTPDemo
                        {
                        public class Test
                        {
                            private static Test instance = null;
                            private int i = 0;
                            private int J { get; set; }
                            private Test()
                            {
 
                            }
                            public static Test GetInstance()
                            {
                                lock(typeof(Test))
                                {
                                    if(instance==null)
                                    {
                                        instance = new Test();
                                    }
                                }
                                return instance;
                            }
                            public void M1() { }
                            public void M2() { }
                        }
                    }");
             SingletonClassChecker sc = new SingletonClassChecker();

             
            

                var root = tree.GetRoot();

                // Top-level classes are passed to the checker as well as classes one namespace
                // deep; classes nested in other classes are not visited.
                foreach (var member in root.Members)
                {
                    // Look for namespaces
                    if (member is NamespaceDeclarationSyntax)
                    {
                        // Look for classes

                        foreach (var localmember in (member as NamespaceDeclarationSyntax).Members)
                        {
                            //Look for classes

                            if (localmember is ClassDeclarationSyntax)
                                sc.CheckSingletonClass(localmember as ClassDeclarationSyntax);



                        }

                    }

                    else if (member is ClassDeclarationSyntax)
                    {
                        sc.CheckSingletonClass(member as ClassDeclarationSyntax);
                    }
                    

                }

                // Blocks for console input before returning to Main.
                Console.Read();
        }


    }
}
