/*
 * Checks a lambda's syntax tree by walking it depth first, tagging each child with the Branch it
 * fills in its parent. At each node the runtime syntax type must be in the BranchSet entry for
 * that branch, and then the RulesSet checks the node. The first failure throws and stops the walk.
 * Run stores both sets in fields that the recursion reads, so it is the entry point. In DEBUG
 * builds each visited node is also written to dump.txt, indented by its depth.
 */
using System;
using Roslyn.Compilers;
using Roslyn.Compilers.CSharp;
using System.IO;
using System.Diagnostics;

namespace QInjection.Injector {
    internal class Validator {

        /// <summary>
        /// The root is always checked as the Input branch at depth 1. The finally block closes the
        /// dump file even when a check throws.
        /// </summary>
        internal void Run(BranchSet branchset, RulesSet rset, SyntaxNode node) {
            _branchset = branchset;
            _rset = rset;
            DumpStart();
            try {
                Validate(node, Branch.Input, 1);
            } finally {
                DumpClose();
            }
        }

        /// <summary>
        /// Conditional removes calls to these three methods outside DEBUG builds, so there _dumper
        /// is never opened or written.
        /// </summary>
        [Conditional("DEBUG")]
        private void DumpStart() {
            _dumper = new StreamWriter("dump.txt");
        }

        [Conditional("DEBUG")]
        private void Dump(System.Type ntype, Branch branch, int Depth) {
            // One space per level of depth. For x => x + 1 the lambda gets 1 space, the
            // BinaryExpression and Parameter get 2, and the IdentifierName and LiteralExpression
            // get 3.
            for (int i = 0; i < Depth; i++)
                _dumper.Write(' ');
            _dumper.WriteLine("{0} :: {1}", branch, ntype);
        }

        [Conditional("DEBUG")]
        private void DumpClose() {
            _dumper.Close();
        }

        /// <summary>
        /// There are two distinct failures: the branch has no entry in the set, or the entry does
        /// not contain this node's type.
        /// </summary>
        private void ValidateType(Type type, Branch branch) {
            if (!_branchset.ContainsKey(branch))
                throw new Exception(string.Format("{0} Branch undefined", branch));
            if (!_branchset[branch].Contains(type))
                throw new Exception(string.Format("Node {0} is not recognized as {1} Branch", type.FullName, branch));
        }

        private void Validate(SyntaxNode node, Branch branch, int Depth) {
            if (branch == Branch.Input) {
                Type inputType = node.GetType();
                ValidateType(inputType, Branch.Input);

                // The Input root is read as a simple lambda. Its body is visited before its single
                // parameter, so a failure in the body is reported first.
                SimpleLambdaExpressionSyntax snode = (SimpleLambdaExpressionSyntax)node;
                _rset.Validate(inputType, snode);
                Dump(inputType, branch, Depth);
                Validate(snode.Body, Branch.Body, Depth + 1);
                Validate(snode.Parameter, Branch.Parameter, Depth + 1);
            } else {
                Type type = node.GetType();
                ValidateType(type, branch);
                _rset.Validate(type, node);
                Dump(type, branch, Depth);

                // Dispatches on the exact runtime type. Each case recurses only into the children
                // it names, and literals, identifiers and parameters are leaves.
                if (type == typeof(BinaryExpressionSyntax)) {
                    BinaryExpressionSyntax bnode = (BinaryExpressionSyntax)node;
                    Validate(bnode.Left, Branch.LeftMember, Depth + 1);
                    Validate(bnode.Right, Branch.RightMember, Depth + 1);

                } else if (type == typeof(LiteralExpressionSyntax)) {

                } else if (type == typeof(IdentifierNameSyntax)) {

                } else if (type == typeof(ParameterSyntax)) {

                } else if (type == typeof(MemberAccessExpressionSyntax)) {
                    MemberAccessExpressionSyntax mnode = (MemberAccessExpressionSyntax)node;
                    // Only the expression before the dot is visited; the member name is not
                    // checked.
                    Validate(mnode.Expression, Branch.Expression, Depth + 1);

                } else if (type == typeof(InvocationExpressionSyntax)) {
                    InvocationExpressionSyntax inode = (InvocationExpressionSyntax)node;
                    // Only the arguments are visited, each as an Argument branch; the invoked
                    // expression is not.
                    foreach (ArgumentSyntax arg in inode.ArgumentList.Arguments)
                        Validate(arg, Branch.Argument, Depth + 1);

                } else if (type == typeof(ArgumentSyntax)) {
                    ArgumentSyntax anode = (ArgumentSyntax)node;
                    Validate(anode.Expression, Branch.Expression, Depth + 1);

                } else if (type == typeof(PrefixUnaryExpressionSyntax)) {
                    PrefixUnaryExpressionSyntax pnode = (PrefixUnaryExpressionSyntax)node;
                    Validate(pnode.Operand, Branch.Expression, Depth + 1);

                } else if (type == typeof(PostfixUnaryExpressionSyntax)) {
                    PostfixUnaryExpressionSyntax pnode = (PostfixUnaryExpressionSyntax)node;
                    Validate(pnode.Operand, Branch.Expression, Depth + 1);

                } else if (type == typeof(ConditionalExpressionSyntax)) {
                    ConditionalExpressionSyntax cnode = (ConditionalExpressionSyntax)node;
                    Validate(cnode.Condition, Branch.Condition, Depth + 1);
                    Validate(cnode.WhenFalse, Branch.WhenFalse, Depth + 1);
                    Validate(cnode.WhenTrue, Branch.WhenTrue, Depth + 1);

                } else if (type == typeof(ParenthesizedExpressionSyntax)) {
                    ParenthesizedExpressionSyntax pnode = (ParenthesizedExpressionSyntax)node;
                    Validate(pnode.Expression, Branch.Expression, Depth + 1);
                } else {
                    // Any syntax type not handled above throws here, even if the BranchSet allows
                    // it for this branch.
                    throw new Exception(string.Format("Unexpected node type {0}", type));
                }
            }
        }
        private BranchSet _branchset;
        private RulesSet _rset;
        private StreamWriter _dumper;
    }
}
