/*
 * Drives the injector from node-level settings: the constructor builds the list of supported
 * nodes, the child branches allowed under each node and the restrictions per node, and the
 * IInstructor members look these up. The element-side members return new empty lists, so this is
 * the node-based counterpart of the element instructor. The table is filled in a fixed order: nine
 * expression nodes first, then their shared branch lists, then Node.Argument with its own single
 * branch, then restrictions for five of the ten nodes.
 */
using System;
using System.Collections.Generic;
using QInjection.Injector;
using QInjection.Injector.Contracts;


namespace QInjection.TestApp
{
    class InstructorNodes:IInstructor
    {
        /// <summary>
        /// Supported nodes; ends up with ten entries, the nine expression nodes plus Argument
        /// appended after the branch loop.
        /// </summary>
        List<Node> _nodesmap;
        /// <summary>
        /// Allowed branches per node; every node in _nodesmap has an entry, so Branches only falls
        /// back to an empty list for nodes outside it.
        /// </summary>
        Dictionary<Node, List<Branch>> _branchesmap;
        /// <summary>
        /// Restrictions per node as (kind, value) pairs; ConditionalExpression, IdentifierName,
        /// LiteralExpression and ParenthesizedExpression have no entry and so are unrestricted.
        /// </summary>
        Dictionary<Node, List<Tuple<Restriction, object>>> _restrictionsmap;

        public InstructorNodes()
        {
            _nodesmap = new List<Node>();
           
            _nodesmap.Add(Node.PrefixUnaryExpression);
            _nodesmap.Add(Node.BinaryExpression);
            _nodesmap.Add(Node.PostfixUnaryExpression);
            _nodesmap.Add(Node.ConditionalExpression);
            _nodesmap.Add(Node.IdentifierName);
            _nodesmap.Add(Node.LiteralExpression);
            _nodesmap.Add(Node.MemberAccessExpression);
            _nodesmap.Add(Node.InvocationExpression);
            _nodesmap.Add(Node.ParenthesizedExpression);

            _branchesmap = new Dictionary<Node, List<Branch>>();
            // Each of the nine expression nodes gets the same seven branches in the same order,
            // whether or not that node kind has such a child, e.g. LiteralExpression also lists
            // Condition and Body.
            foreach(Node n in _nodesmap)
            {
                _branchesmap[n] = new List<Branch>();
                _branchesmap[n].Add(Branch.LeftMember);
                _branchesmap[n].Add(Branch.RightMember);
                _branchesmap[n].Add(Branch.Expression);
                _branchesmap[n].Add(Branch.Condition);
                _branchesmap[n].Add(Branch.WhenTrue);
                _branchesmap[n].Add(Branch.WhenFalse);
                _branchesmap[n].Add(Branch.Body);
            }
            // Argument is added after the loop and given a one-item list holding only
            // Branch.Argument, instead of the seven shared branches.
            _nodesmap.Add(Node.Argument);
            _branchesmap[Node.Argument] = new List<Branch>();
            _branchesmap[Node.Argument].Add(Branch.Argument);

            _restrictionsmap = new Dictionary<Node, List<Tuple<Restriction, object>>>();
            _restrictionsmap[Node.Argument] = new List<Tuple<Restriction, object>>();
            // The only Argument restriction is a Reference entry whose value is
            // Reference.Reference.
            _restrictionsmap[Node.Argument].Add(new Tuple<Restriction, object>(Restriction.Reference, Reference.Reference));

            #region Node.BinaryExpression - Restrictions
            _restrictionsmap[Node.BinaryExpression] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Node.BinaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.Plus));
            _restrictionsmap[Node.BinaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.Minus));
            _restrictionsmap[Node.BinaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.Product));
            _restrictionsmap[Node.BinaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.None));
           #endregion
            #region Node.PostfixUnaryExpression - Restrictions
            // Postfix unary nodes get the same four operators as binary nodes, Plus, Minus,
            // Product and None.
            _restrictionsmap[Node.PostfixUnaryExpression] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Node.PostfixUnaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.Plus));
            _restrictionsmap[Node.PostfixUnaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.Minus));
            _restrictionsmap[Node.PostfixUnaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.Product));
            _restrictionsmap[Node.PostfixUnaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.None));
            #endregion
            #region Node.PrefixUnaryExpression - Restrictions
            _restrictionsmap[Node.PrefixUnaryExpression] = new List<Tuple<Restriction, object>>();
            // Prefix unary nodes get one Operator restriction for every value of the Operator
            // enum, so their list is at least as long as the four-entry binary one.
            foreach (Operator op in Enum.GetValues(typeof(Operator)))
            {
                _restrictionsmap[Node.PrefixUnaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, op));
            }
            #endregion
            #region Node.InvocationExpression - Restrictions
            // Three restrictions on invocations: the name "Check", an arity of 2 and a name
            // pattern of one to five leading word characters.
            _restrictionsmap[Node.InvocationExpression] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Node.InvocationExpression].Add(new Tuple<Restriction, object>(Restriction.Name, "Check"));
            _restrictionsmap[Node.InvocationExpression].Add(new Tuple<Restriction, object>(Restriction.Arity, 2));
            _restrictionsmap[Node.InvocationExpression].Add(new Tuple<Restriction, object>(Restriction.NameRegex, @"^[\w]{1,5}"));

            #endregion
            #region Node.MemberAccessExpression - Restrictions
            _restrictionsmap[Node.MemberAccessExpression] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Node.MemberAccessExpression].Add(new Tuple<Restriction, object>(Restriction.Name, "item"));
            _restrictionsmap[Node.MemberAccessExpression].Add(new Tuple<Restriction, object>(Restriction.NameRegex, @"^[\w]{1,5}"));
            #endregion
        }
        #region IInstructor Members

        public IEnumerable<Element> Elements
        {
            get { return new List<Element>(); }
        }

        public IEnumerable<Node> Nodes
        {
            // The stored list is returned directly, so callers see all ten nodes in insertion
            // order.
            get { return _nodesmap; }
        }

        public IEnumerable<Branch> Branches(Node node)
        {
            // A node in the list gets its stored branch list, not a copy; any other node gets a
            // new empty list.
            if (_branchesmap.ContainsKey(node))
                return _branchesmap[node];
            return new List<Branch>();
        }

        public IEnumerable<Tuple<Restriction, object>> Restrictions(Element element)
        {
            // This instructor keeps no element restrictions, so every element yields an empty
            // list.
            return new List<Tuple<Restriction, object>>();
        }

        public IEnumerable<Tuple<Restriction, object>> Restrictions(Node node)
        {
            // Nodes with stored restrictions get that list itself; nodes without an entry get a
            // new empty list.
            if (_restrictionsmap.ContainsKey(node))
                return _restrictionsmap[node];
            return new List<Tuple<Restriction, object>>();
        }

        #endregion
    }
}
