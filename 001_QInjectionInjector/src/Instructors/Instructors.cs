/*
 * Describes which syntax nodes an injector accepts, the branches each node may occupy and the
 * operators it allows. NodesInstructor keeps three parallel stores filled by Add and answers the
 * INodesInstructor queries from them; subclasses call Add in their constructors. BinaryInstructor
 * teaches binary expressions with identifier and literal operands, and UnaryInstructor teaches
 * prefix and postfix unary expressions over the same operands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QInjection.Injector.Contracts;

namespace QInjection.Injector.Instructors
{
    #region Nodes Instructor
    /// <summary>
    /// Teaches nodes, each with its branches and the operators it accepts
    /// </summary>
    internal abstract class NodesInstructor : INodesInstructor
    {
        #region Internal Data
        /// <summary>
        /// Keeps nodes in the order they were added; adding a node twice lists it twice here, while
        /// the dictionaries keep only its last branches and operators.
        /// </summary>
        private List<Node> _nodes = new List<Node>();
        private Dictionary<Node, List<Branch>> _branches = new Dictionary<Node, List<Branch>>();
        private Dictionary<Node, List<Tuple<Restriction, object>>> _restrictions = new Dictionary<Node, List<Tuple<Restriction, object>>>();
        #endregion

        #region Internal
        protected void Add(Node node, Branch[] branches, params Operator[] operators)
        {
            _nodes.Add(node);
            _branches[node] = branches.ToList();
            // Each operator becomes a (Restriction.Operator, operator) tuple; a node added with no
            // operators gets an empty list, not null.
            _restrictions[node] = operators.Select(o => new Tuple<Restriction, object>(Restriction.Operator, o)).ToList();
        }
        #endregion

        #region INodesInstructor Members
        public IEnumerable<Node> Nodes
        {
            get { return _nodes; }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a node that was never added, and the same holds for
        /// Restrictions.
        /// </summary>
        public IEnumerable<Branch> Branches(Node node)
        {
            return _branches[node];
        }

        public IEnumerable<Tuple<Restriction, object>> Restrictions(Node node)
        {
            return _restrictions[node];
        }
        #endregion
    }
    #endregion

    #region Binary Instructor
    internal class BinaryInstructor : NodesInstructor
    {
        internal BinaryInstructor()
        {
            // A binary expression may be the body or either side of another binary and takes 18
            // operators: 6 comparison, LogicalAnd, LogicalOr, 5 mathematical, 3 bitwise and 2
            // shift; LogicalNot and BitwiseComplement are left out.
            Add(Node.BinaryExpression, new[] { Branch.Body, Branch.LeftMember, Branch.RightMember },
                Operator.Equals, Operator.NotEquals, Operator.GreaterThan, Operator.GreaterThanEquals,
                Operator.LessThan, Operator.LessThanEquals, Operator.LogicalAnd, Operator.LogicalOr,
                Operator.Plus, Operator.Minus, Operator.Product, Operator.Division, Operator.Remainder,
                Operator.BitwiseAnd, Operator.BitwiseOr, Operator.BitwiseXor, Operator.ShiftRight, Operator.ShiftLeft);
            // Identifiers and literals are allowed only as operands, so "x => x + 1" passes but a
            // bare identifier or literal body is refused.
            Add(Node.IdentifierName, new[] { Branch.LeftMember, Branch.RightMember });
            Add(Node.LiteralExpression, new[] { Branch.LeftMember, Branch.RightMember });
        }
    }
    #endregion

    #region Unary Instructor
    internal class UnaryInstructor : NodesInstructor
    {
        internal UnaryInstructor()
        {
            // Plus and Minus here are the unary forms such as "+x" and "-x", next to the four
            // other prefix operators.
            Add(Node.PrefixUnaryExpression, new[] { Branch.Body, Branch.Expression },
                Operator.LogicalNot, Operator.BitwiseComplement, Operator.PlusPlus, Operator.MinusMinus,
                Operator.Plus, Operator.Minus);
            Add(Node.PostfixUnaryExpression, new[] { Branch.Body, Branch.Expression },
                Operator.PlusPlus, Operator.MinusMinus);
            // The operand of a unary expression stands in the Expression branch, not in LeftMember
            // or RightMember.
            Add(Node.IdentifierName, new[] { Branch.Expression });
            Add(Node.LiteralExpression, new[] { Branch.Expression });
        }
    }
    #endregion
}
