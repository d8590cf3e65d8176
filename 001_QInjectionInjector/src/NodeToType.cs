/*
 * Maps twelve Node enum values to the Roslyn syntax classes that represent them, in one lazily
 * created shared instance. Instance builds the table on first access, under a lock with a second
 * null check, so threads that arrive first at the same time end up sharing one table. The indexer
 * reads its types from that shared table.
 */
using System;
using System.Collections.Generic;
using Roslyn.Compilers.CSharp;

namespace QInjection.Injector {
    internal class NodeToType {
        #region Singleton
        /// <summary>
        /// Marked volatile so that a thread seeing a non-null reference outside the lock also sees
        /// the fully filled table.
        /// </summary>
        private static volatile NodeToType instance;
        private static object syncRoot = new Object();
        internal NodeToType() {
            _map = new System.Collections.Generic.Dictionary<Node, Type>();
            _map[Node.SimpleLambdaExpression] = typeof(SimpleLambdaExpressionSyntax);
            _map[Node.Parameter] = typeof(ParameterSyntax);
            _map[Node.BinaryExpression] = typeof(BinaryExpressionSyntax);
            _map[Node.PostfixUnaryExpression] = typeof(PostfixUnaryExpressionSyntax);
            _map[Node.PrefixUnaryExpression] = typeof(PrefixUnaryExpressionSyntax);
            _map[Node.ConditionalExpression] = typeof(ConditionalExpressionSyntax);
            _map[Node.ParenthesizedExpression] = typeof(ParenthesizedExpressionSyntax);
            _map[Node.InvocationExpression] = typeof(InvocationExpressionSyntax);
            _map[Node.Argument] = typeof(ArgumentSyntax);
            _map[Node.MemberAccessExpression] = typeof(MemberAccessExpressionSyntax);
            _map[Node.IdentifierName] = typeof(IdentifierNameSyntax);
            _map[Node.LiteralExpression] = typeof(LiteralExpressionSyntax);
        }
        internal static NodeToType Instance {
            get {
                if (instance == null) {
                    lock (syncRoot) {
                        if (instance == null)
                            instance = new NodeToType();
                    }
                }

                return instance;
            }
        }
        #endregion

        #region Indexer
        internal Type this[Node index] {
            get {
                // The lookup reads the shared instance, not this object, so Instance must be read
                // at least once before indexing, or this throws.
                if (instance == null)
                    throw new Exception("Singleton NodeToType not instanciated");
                // A Node with no entry from the constructor makes the dictionary throw
                // KeyNotFoundException.
                return instance._map[index];
            }
        }
        #endregion

        #region Fields
        private Dictionary<Node, Type> _map;
        #endregion
    }
}
