/*
 * Holds the lookup tables the injector reads while it is configured. Configuration is a lazily
 * created singleton whose GetDefaultInstructor builds an IConfigurator that maps each Element to
 * (Node, Branch) pairs, most of them produced by AddExpression, which pairs one node with all
 * seven expression branches. ElementsMap copies any such configurator into a dictionary of
 * ElementMapping lists keyed by Element. OperatorCategoryMap is a second lazily created singleton
 * that lists the operators of each OperatorCategory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QInjection.Injector.Contracts;

namespace QInjection.Injector
{
    #region Singleton for the default Configuration
    internal class Configuration
    {
        /// <summary>
        /// Volatile makes the double-checked read below see a fully constructed object once another
        /// thread has published it.
        /// </summary>
        private static volatile Configuration instance;
        private static object syncRoot = new Object();

        #region Internal Data
        /// <summary>
        /// Branches where any expression may stand
        /// </summary>
        private Branch[] _expressionbranches = { Branch.Body, Branch.Expression, Branch.LeftMember, Branch.RightMember,
                                                 Branch.Condition, Branch.WhenTrue, Branch.WhenFalse };
        #endregion

        #region Properties
        internal static Configuration Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check stops
                // two threads that both saw null from each building an instance.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null) instance = new Configuration();
                    }
                }

                return instance;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Maps each Element to the (Node, Branch) pairs that Accept(element).AsBranch() supports
        /// </summary>
        internal IConfigurator GetDefaultInstructor()
        {
            IConfigurator instructor = new Instructor();

            // A lambda maps to two pairs only: the lambda itself as the Input branch and its
            // parameter as the Parameter branch, with none of the expression branches.
            instructor.Add(Element.LambdaExpression, new Tuple<Node, Branch>(Node.SimpleLambdaExpression, Branch.Input));
            instructor.Add(Element.LambdaExpression, new Tuple<Node, Branch>(Node.Parameter, Branch.Parameter));
            // Each AddExpression call adds seven pairs, e.g. (BinaryExpression, Body),
            // (BinaryExpression, Expression) and so on through (BinaryExpression, WhenFalse).
            AddExpression(instructor, Element.BinaryExpression, Node.BinaryExpression);
            AddExpression(instructor, Element.UnaryExpression, Node.PrefixUnaryExpression);
            // UnaryExpression is added a second time so that postfix nodes are mapped as well as
            // prefix ones, across the same seven branches.
            AddExpression(instructor, Element.UnaryExpression, Node.PostfixUnaryExpression);
            AddExpression(instructor, Element.ConditionalExpression, Node.ConditionalExpression);
            AddExpression(instructor, Element.ParenthesizedExpression, Node.ParenthesizedExpression);
            AddExpression(instructor, Element.InvocationExpression, Node.InvocationExpression);
            // Invocation also gets (Argument, Argument), so the arguments inside a call have a
            // branch to be checked against.
            instructor.Add(Element.InvocationExpression, new Tuple<Node, Branch>(Node.Argument, Branch.Argument));
            AddExpression(instructor, Element.MemberAccessExpression, Node.MemberAccessExpression);
            AddExpression(instructor, Element.IdentifierName, Node.IdentifierName);
            AddExpression(instructor, Element.LiteralExpression, Node.LiteralExpression);

            return instructor;
        }

        /// <summary>
        /// Adds one (node, branch) tuple for each entry of _expressionbranches, in that array's
        /// order.
        /// </summary>
        private void AddExpression(IConfigurator instructor, Element element, Node node)
        {
            foreach (Branch branch in _expressionbranches)
                instructor.Add(element, new Tuple<Node, Branch>(node, branch));
        }
        #endregion
    }
    #endregion

    #region Elements Map
    /// <summary>
    /// Immutable pair of a node and the branch it may stand in, set once by the constructor.
    /// </summary>
    internal class ElementMapping
    {
        #region Internal Data
        private Node _node;
        private Branch _branch;
        #endregion

        #region Internal
        internal ElementMapping(Node node, Branch branch)
        {
            _node = node;
            _branch = branch;
        }
        #endregion

        #region Properties
        internal Node Node
        {
            get
            {
                return _node;
            }
        }

        internal Branch Branch
        {
            get
            {
                return _branch;
            }
        }
        #endregion
    }

    internal class ElementsMap
    {
        #region Internal Data
        private Dictionary<Element, List<ElementMapping>> _map;
        #endregion

        #region Internal
        internal ElementsMap(IConfigurator configurator)
        {
            _map = new Dictionary<Element, List<ElementMapping>>();

            // Each element's tuples become a new list; if Elements yields an element twice, the
            // later assignment replaces the earlier entry.
            foreach (Element element in configurator.Elements)
                _map[element] = configurator.Tuples(element).Select(t => new ElementMapping(t.Item1, t.Item2)).ToList();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Throws KeyNotFoundException for an element that was not in the configurator, so callers
        /// can test with ContainsKey first.
        /// </summary>
        internal IEnumerable<ElementMapping> this[Element element]
        {
            get
            {
                return _map[element];
            }
        }
        #endregion

        #region Methods
        internal bool ContainsKey(Element element)
        {
            return _map.ContainsKey(element);
        }
        #endregion
    }
    #endregion

    #region Singleton for Mapping ENUM OperatorCategory to its Operators
    internal class OperatorCategoryMap
    {
        private static volatile OperatorCategoryMap instance;
        private static object syncRoot = new Object();

        #region Internal Data
        private Dictionary<OperatorCategory, List<Operator>> _map;
        #endregion

        #region Internal
        /// <summary>
        /// Internal rather than private, so code in this assembly can build separate maps besides
        /// the shared Instance.
        /// </summary>
        internal OperatorCategoryMap()
        {
            _map = new Dictionary<OperatorCategory, List<Operator>>();

            // None maps to an empty list, so asking for its operators yields nothing instead of
            // throwing.
            _map[OperatorCategory.None] = new List<Operator>();
            _map[OperatorCategory.Comparison] = new List<Operator> { Operator.Equals, Operator.NotEquals, Operator.GreaterThan,
                                                                     Operator.GreaterThanEquals, Operator.LessThan, Operator.LessThanEquals };
            // Every operator sits in exactly one category: LogicalNot is under Logical and
            // BitwiseComplement under Bitwise, not under Unary, and Plus and Minus are only under
            // Mathematical.
            _map[OperatorCategory.Unary] = new List<Operator> { Operator.PlusPlus, Operator.MinusMinus };
            _map[OperatorCategory.Logical] = new List<Operator> { Operator.LogicalNot, Operator.LogicalAnd, Operator.LogicalOr };
            _map[OperatorCategory.Mathematical] = new List<Operator> { Operator.Plus, Operator.Minus, Operator.Product,
                                                                       Operator.Division, Operator.Remainder };
            _map[OperatorCategory.Bitwise] = new List<Operator> { Operator.BitwiseAnd, Operator.BitwiseOr, Operator.BitwiseXor,
                                                                  Operator.BitwiseComplement };
            _map[OperatorCategory.Shifting] = new List<Operator> { Operator.ShiftRight, Operator.ShiftLeft };
        }
        #endregion

        #region Properties
        internal static OperatorCategoryMap Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null) instance = new OperatorCategoryMap();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a category without an entry; every category listed in
        /// the constructor has one.
        /// </summary>
        internal IEnumerable<Operator> this[OperatorCategory index]
        {
            get
            {
                return _map[index];
            }
        }
        #endregion
    }
    #endregion
}
