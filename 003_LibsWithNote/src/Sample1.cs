/*
 * Parses a fixed source string into a syntax tree and prints the properties, methods and fields of
 * each class found directly inside a top-level namespace. The walk goes from compilation unit to
 * namespace members to class members; for a method it prints its modifiers, return type, name and
 * each parameter's type text, syntax kind and name. Members at top level or placed directly in the
 * namespace are not classes at that depth and are not printed.
 */
using System;
using Roslyn.Compilers.CSharp;
using Roslyn.Scripting.CSharp;
using Roslyn.Scripting;




namespace RoslynTrainingConsole
{
    class Sample1
    {
        public void Run()
        {
            //Reading Sample Source and Compiling Code

            string code = @"using System;
                using System.Collections;
                using System.Linq;
                using System.Text;
 
                namespace HelloWorld
                {
                    class Program
                    {
                        static void Main(string[] args)
                        {
                            Console.WriteLine(""Hello, World!"");
                        }
                    }
                    public int i {get;set;} 
                    var i = 11;
                }";

            //Creating SyntaxTree out of the source

            SyntaxTree tree = SyntaxTree.ParseText(code);
            
            // The root is the compilation unit; its Members are the top-level declarations, here
            // the single HelloWorld namespace.
            var root = tree.GetRoot();

            // The three member checks are separate ifs, but a member is only one of these syntax
            // types, so it prints at most one group.
            foreach (var member in root.Members)
            {
                // Look for namespaces
                if (member is NamespaceDeclarationSyntax)
                {
                    // Look for clsses

                    foreach (var localmember in (member as NamespaceDeclarationSyntax).Members)
                    {
                        //Look for classes
                        if (localmember is ClassDeclarationSyntax)
                        {
                            // Look for fields ,properties and methods

                            foreach (var classmember in (localmember as ClassDeclarationSyntax).Members)
                            {
                                //Look for Property
                                if (classmember is PropertyDeclarationSyntax)
                                {
                                    // GetText prints the whole declaration as written, including
                                    // its accessors.
                                    Console.WriteLine("Property::" + classmember.GetText());
                                }

                                // Look for Method
                                if (classmember is MethodDeclarationSyntax)
                                {
                                    // For Main the lines printed are Modifier::static, Return
                                    // Type::void, Identifier::Main, then a Parameter Type line for
                                    // string[] and Parameter Identifier::args.
                                    MethodDeclarationSyntax md = classmember as MethodDeclarationSyntax;
                                 
                                    //Modifiers
                                       var modifiers = (classmember as MethodDeclarationSyntax).Modifiers;
                                       foreach(SyntaxToken tok in modifiers)
                                       {
                                           Console.WriteLine("Modifier::" + tok.ToString());
                                       }
                                  //Return Type
                                       Console.WriteLine("Return Type::" + md.ReturnType);
                                  
                                  //Identifier
                                       Console.WriteLine("Identifier::" + md.Identifier);

                                   //Parameters
                                       foreach (var param in md.ParameterList.Parameters)
                                       {
                                           // GetText gives the type as written in the source,
                                           // while Kind gives the syntax kind of the type node.
                                           Console.WriteLine("Parameter Type::" + param.Type.GetText() + "::" + param.Type.Kind);
                                           Console.WriteLine("Parameter Identifier::" + param.Identifier);
                                       }

                                }

                                // Look for Variable
                                if (classmember is  FieldDeclarationSyntax)
                                {
                                    Console.WriteLine("Variable::" + classmember.GetText());
                                }

                            }
                        }
                    }


                }
            }
            // Blocks until Enter is pressed, so Main starts Sample2 only after that.
            Console.ReadLine();

        }
    }

}
