/*
 * Checks that parsed wrapper code nests a namespace, class, method and expression statement, then
 * validates that statement's expression against the injector's branch set and rule set. Each
 * level's members are queued, and the next dequeued node must have the expected type or a message
 * naming that level is thrown.
 */
using System;
using Roslyn.Compilers.CSharp;

namespace QInjection.Injector
{
    public partial class QInjector
    {
        #region Wrapper Code Validation
        /// <summary>
        /// Walks the wrapper code (namespace, class, method, block) down to the expression statement
        /// and validates its expression against the branches and the rules
        /// </summary>
        private void ValidateSyntaxTree(SyntaxTree tree)
        {
            var queue = new QueueSyntax();
            queue.Enqueue(tree.GetRoot().Members);

            var ns = Dequeue<NamespaceDeclarationSyntax>(queue, "No NamespaceDeclaration found");
            queue.Enqueue(ns.Members);

            var cls = Dequeue<ClassDeclarationSyntax>(queue, "No ClassDeclaration found");
            queue.Enqueue(cls.Members);

            var method = Dequeue<MethodDeclarationSyntax>(queue, "No MethodDeclaration found");
            // A method without a block body has no statements to queue, so it is refused here
            // rather than through Dequeue.
            if (method.Body == null)
                throw new FormatException("No Body found");
            queue.Enqueue(method.Body.Statements);

            var statement = Dequeue<ExpressionStatementSyntax>(queue, "No ExpressionStatement found");

            _validator.Run(_branchset, _ruleset, statement.Expression);
        }

        /// <summary>
        /// Throws "No element found" when the queue yields null, and the caller's message when the
        /// node has another type.
        /// </summary>
        private static T Dequeue<T>(QueueSyntax queue, string error) where T : SyntaxNode
        {
            var node = queue.Dequeue();
            if (node == null)
                throw new Exception("No element found");

            if (!(node is T))
                throw new Exception(error);

            return (T)node;
        }
        #endregion
    }
}
