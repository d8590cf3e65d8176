/*
 * Prints a syntax tree to the console as an indented outline, one line for each node showing its
 * runtime type.
 */
using Roslyn.Compilers.CSharp;
using System;
using System.Linq;

namespace RoslynTrainingConsole
{
    public static class SyntaxTreeExtensions
    {
        public static void Dump(this SyntaxTree tree)
        {
            var walker = new ConsoleDumpWalker();
            walker.Visit(tree.GetRoot());
        }

        class ConsoleDumpWalker : SyntaxWalker
        {
            public override void Visit(SyntaxNode node)
            {
                // The indent is the node's ancestor count; [-] marks nodes that have child nodes
                // and [.] marks leaves.
                var nl = node.Ancestors(true).Count();
                var desc = node.ChildNodes().Count() > 0 ? "[-]" : "[.]";
                var line = new string(' ', nl) + desc + " " + node.GetType().ToString();

                Console.WriteLine(line);

                // base.Visit continues the walk into the children, so every node below the root
                // gets printed.
                base.Visit(node);
            }
        }
    }
}
