/*
 * Supplies fixed inputs for an expression injector harness: a catalogue of single-parameter lambda
 * strings, and two instructor classes that state which syntax elements and nodes are allowed and
 * under what restrictions. Both instructors build their lists and dictionaries once in the
 * constructor and afterwards only read them, so the public members return the same stored
 * collections on every call. A lookup for an element or node with no entry does not throw. It
 * returns a new empty list, which a caller cannot tell apart from an entry that exists but holds
 * nothing.
 */
using QInjection.Injector;
using QInjection.Injector.Contracts;
using System;
using System.Collections.Generic;

namespace QInjection.TestApp
{
    /// <summary>
    /// Holds the catalogue of sample expressions; its only work is filling the array in the
    /// constructor.
    /// </summary>
    class TestSets
    {
        string[] __ValidExpressionsSprint3;
        /// <summary>
        /// The setter replaces the whole array, so a caller can swap the catalogue after
        /// construction; nothing copies it.
        /// </summary>
        internal string[] ValidExpressionsSprint3
        {
            get { return this.__ValidExpressionsSprint3; }
            set { this.__ValidExpressionsSprint3 = value; }
        }

        internal TestSets()
        {
            // Entries grow in steps. They start with single unary, binary and shift operators on
            // x, then move through ternaries and parenthesised comparisons to member access on
            // item and calls to Check. They end with Check calls nested five deep through their
            // first argument. The only member names used are item and Check, and each Check call
            // has exactly two arguments; these are the name and arity values the restriction lists
            // below contain. Some strings repeat; for instance the plain Check(...) && !x && (x +
            // 1 == 2) form appears three times, so iterating the array runs such cases more than
            // once.
            ValidExpressionsSprint3 = new string[] {

                "x => 1",
                "x => x",
                "x => !x",
                "x => x == 1",
                "x => x != 1",
                "x => x > 1",
                "x => x >= 1",
                "x => x < 1",
                "x => x <= 1",
                "x => x && 1",
                "x => x || 1",
                "x => x--",
                "x => --x",
                "x => ++x",
                "x => x + 1",
                "x => x - 1",
                "x => x * 1",
                "x => x / 1",
                "x => x % 1",
                "x => x & 1",
                "x => x | 1",
                "x => x ^ 1",
                "x => ~x",
                "x => x << 1",
                "x => x >> 1",

                "x => 1 ? 1 : 0",
                "x => x ? 1 : 0",
                "x => x ? x : 0",
                "x => x ? 1 : x",
                "x => x ? x : x",

                "x => x + 1 ? 1 : 0",
                "x => x + 1 ? x + 1 : 0",
                "x => x + 1 ? 1 : x + 1",
                "x => x + 1 ? x + 1 : x + 1",

                "x => (x == 1)",
                "x => x.item",
                "x => x.Check(x,x)",
                

                "x => x + 1 == 1",

                "x => (1 ? 1 : 0) == 1",
                "x => (x ? 1 : 0) == 1",
                "x => (x ? x : 0) == 1",
                "x => (x ? 1 : x) == 1",
                "x => (x ? x : x) == 1",

                "x => (x + 1 ? 1 : 0) == 1",
                "x => (x + 1 ? x + 1 : 0) == 1",
                "x => (x + 1 ? 1 : x + 1) == 1",
                "x => (x + 1 ? x + 1 : x + 1) == 1",

                "x => (1 ? 1 : 0) == x + 1",
                "x => (x ? 1 : 0) == x + 1",
                "x => (x ? x : 0) == x + 1",
                "x => (x ? 1 : x) == x + 1",
                "x => (x ? x : x) == x + 1",

                "x => (x + 1 ? 1 : 0) == x + 1",
                "x => (x + 1 ? x + 1 : 0) == x + 1",
                "x => (x + 1 ? 1 : x + 1) == x + 1",
                "x => (x + 1 ? x + 1 : x + 1) == x + 1",

                "x => (1 ? 1 : 0) == (1 ? 1 : 0)",
                "x => (x ? 1 : 0) == (x ? 1 : 0)",
                "x => (x ? x : 0) == (x ? x : 0)",
                "x => (x ? 1 : x) == (x ? 1 : x)",
                "x => (x ? x : x) == (x ? x : x)",

                "x => (x + 1 ? 1 : 0) == (x + 1 ? 1 : 0)",
                "x => (x + 1 ? x + 1 : 0) == (x + 1 ? x + 1 : 0)",
                "x => (x + 1 ? 1 : x + 1) == (x + 1 ? 1 : x + 1)",
                "x => (x + 1 ? x + 1 : x + 1) == (x + 1 ? x + 1 : x + 1)",

                "x => (x.item == 1)",
                "x => (x == x.item)",
                "x => (x.item == x.item)",

                "x => (x.Check(x,x) == 1)",
                "x => (x == x.Check(x,x))",
                "x => (x.Check(x,x) == x.Check(x,x))",

                "x => (x.item == x.Check(x,x))",
                "x => (x.Check(x,x) == x.item)",

                //ternaria 1
                "x => (x.item ? 1 : 0) == 1",
                "x => (1 ? x.item : 0) == 1",
                "x => (1 ? 1 : x.item) == 1",
                "x => (1 ? 1 : 0) == x.item",

                "x => (x.Check(x,x) ? 1 : 0) == 1",
                "x => (1 ? x.Check(x,x) : 0) == 1",
                "x => (1 ? 1 : x.Check(x,x)) == 1",
                "x => (1 ? 1 : 0) == x.Check(x,x)",

                //ternaria 2
                "x => (x.item ? x.Check(x,x) : 0) == 1",
                "x => (x.item ? 1 : x.Check(x,x)) == 1",
                "x => (x.item ? 1 : 0) == x.Check(x,x)",
                "x => (x.Check(x,x) ? x.item : 0) == 1",
                "x => (1 ? x.item : x.Check(x,x)) == 1",
                "x => (1 ? x.item : 0) == x.Check(x,x)",
                "x => (x.Check(x,x) ? 1 : x.item) == 1",
                "x => (1 ? x.Check(x,x) : x.item) == 1",
                "x => (1 ? 1 : x.item) == x.Check(x,x)",
                "x => (x.Check(x,x) ? 1 : 0) == x.item",
                "x => (1 ? x.Check(x,x) : 0) == x.item",
                "x => (1 ? 1 : x.Check(x,x)) == x.item",

                "x => (x.Check(x,x) ? x.item : 0) == 1",
                "x => (x.Check(x,x) ? 1 : x.item) == 1",
                "x => (x.Check(x,x) ? 1 : 0) == x.item",
                "x => (x.item ? x.Check(x,x) : 0) == 1",
                "x => (1 ? x.Check(x,x) : x.item) == 1",
                "x => (1 ? x.Check(x,x) : 0) == x.item",
                "x => (x.item ? 1 : x.Check(x,x)) == 1",
                "x => (1 ? x.item : x.Check(x,x)) == 1",
                "x => (1 ? 1 : x.Check(x,x)) == x.item",
                "x => (x.item ? 1 : 0) == x.Check(x,x)",
                "x => (1 ? x.item : 0) == x.Check(x,x)",
                "x => (1 ? 1 : x.item) == x.Check(x,x)",

                "x => x.Check(x ? x : 1, x + 1) && !x && (x + 1 == 2)",
                "x => x.Check(x ? x : 1, x + 1) && !x && (x + 1 == 2)",
                "x => x.Check(x ? x : 1, x + 1) && !x.Check(x ? x : 1, x + 1) && (x + 1 == 2)",
                "x => x.Check(x ? x : 1, x + 1) && !x && (x.Check(x ? x : 1, x + 1) + 1 == 2)",
                "x => x.Check(x ? x : 1, x + 1) && !x && (x + 1 == x.Check(x ? x : 1, x + 1))",

                "x => x.Check(x.Check(x ? x : 1, x + 1) ? x : 1, x + 1) && !x && (x + 1 == 2)",
                "x => x.Check(x.Check(x ? x.Check(x ? x : 1, x + 1) : 1, x + 1) ? x : 1, x + 1) && !x && (x + 1 == 2)",
                "x => x.Check(x ? x.Check(x ? x : 1, x + 1) : 1, x.Check(x ? x : 1, x + 1) + 1) && !x && (x + 1 == 2)",
                "x => x.Check(x.Check(x ? x : 1, x + 1) ? x.Check(x ? x : 1, x + 1) : 1, x.Check(x ? x : 1, x + 1) + 1) && !x.Check(x ? x : 1, x + 1) && (x.Check(x ? x : 1, x + 1) + 1 == 2)",
                "x => x.Check(x ? x : 1, x + 1) && !x && (x + 1 == 2)",
                "x => x.Check(x.Check(x ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2)",

                "x => x.Check(x.Check(x.Check(x ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2)",
                "x => x.Check(x.Check(x.Check(x.Check(x ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2)",
                "x => x.Check(x.Check(x.Check(x.Check(x.Check(x ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2) ? x : 1, x + 1) && !x && (x + 1 == 2)"
            };
        }
    }


    /// <summary>
    /// Implements IElementsInstructor with eight permitted element kinds, four of which carry
    /// restriction lists.
    /// </summary>
    class InstructorElementsSimple : IElementsInstructor
    {
        List<Element> _elementsmap;
        /// <summary>
        /// Maps an element to (kind, value) restriction pairs. The value is an Operator, a string
        /// or an int, depending on the Restriction kind.
        /// </summary>
        Dictionary<Element, List<Tuple<Restriction, Object>>> _restrictionsmap;

        public InstructorElementsSimple()
        {
            // Insertion order is the order Elements yields, with ConditionalExpression first and
            // LiteralExpression last.
            _elementsmap = new List<Element>();
            _elementsmap.Add(Element.ConditionalExpression);
            _elementsmap.Add(Element.ParenthesizedExpression);
            _elementsmap.Add(Element.UnaryExpression);
            _elementsmap.Add(Element.IdentifierName);
            _elementsmap.Add(Element.BinaryExpression);
            _elementsmap.Add(Element.MemberAccessExpression);
            _elementsmap.Add(Element.InvocationExpression);
            _elementsmap.Add(Element.LiteralExpression);

            // Parenthesized expressions get four Operator restrictions: Equals, LogicalAnd,
            // LogicalOr and LogicalNot, in that order.
            _restrictionsmap = new Dictionary<Element, List<Tuple<Restriction, object>>>();
            _restrictionsmap[Element.ParenthesizedExpression] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Element.ParenthesizedExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.Equals));
            _restrictionsmap[Element.ParenthesizedExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.LogicalAnd));
            _restrictionsmap[Element.ParenthesizedExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.LogicalOr));
            _restrictionsmap[Element.ParenthesizedExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.LogicalNot));

            _restrictionsmap[Element.ConditionalExpression] = new List<Tuple<Restriction, Object>>();
            // Adds one Operator restriction for each declared Operator value. The loop variable is
            // Int32, so each boxed enum value is unboxed to int and cast back; this unboxing
            // succeeds only while Operator's underlying type is int.
            foreach (Int32 val in Enum.GetValues(typeof(Operator)))
            {
                _restrictionsmap[Element.ConditionalExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, (Operator)val));
            }

            _restrictionsmap[Element.InvocationExpression] = new List<Tuple<Restriction, Object>>();
            // Invocation restrictions combine a literal name, an argument count of 2 and a name
            // pattern. ^[\w]{1,5} has no end anchor, so if tested with Regex.IsMatch any name
            // beginning with a word character satisfies it, whatever its length. Check, at five
            // letters, passes either way.
            _restrictionsmap[Element.InvocationExpression].Add(new Tuple<Restriction, Object>(Restriction.Name, "Check"));
            _restrictionsmap[Element.InvocationExpression].Add(new Tuple<Restriction, Object>(Restriction.Arity, 2));
            _restrictionsmap[Element.InvocationExpression].Add(new Tuple<Restriction, Object>(Restriction.NameRegex, "^[\\w]{1,5}"));

            _restrictionsmap[Element.MemberAccessExpression] = new List<Tuple<Restriction, Object>>();
            // Member access is restricted the same way, naming item together with the same
            // pattern.
            _restrictionsmap[Element.MemberAccessExpression].Add(new Tuple<Restriction, Object>(Restriction.Name, "item"));
            _restrictionsmap[Element.MemberAccessExpression].Add(new Tuple<Restriction, Object>(Restriction.NameRegex, "^[\\w]{1,5}"));
        }

        /// <summary>
        /// Returns the stored list, not a copy.
        /// </summary>
        public IEnumerable<Element> Elements
        {
            get { return _elementsmap; }
        }

        /// <summary>
        /// Entries exist only for ParenthesizedExpression, ConditionalExpression,
        /// InvocationExpression and MemberAccessExpression. UnaryExpression, IdentifierName,
        /// BinaryExpression and LiteralExpression, like any element never added, get a fresh empty
        /// list on each call.
        /// </summary>
        public IEnumerable<Tuple<Restriction, Object>> Restrictions(Element element)
        {
            if (_restrictionsmap.ContainsKey(element))
                return _restrictionsmap[element];
            else
                return new List<Tuple<Restriction, Object>>();
        }
    }

    /// <summary>
    /// Node-level counterpart of the element instructor: it lists permitted nodes, the child
    /// branches each may have, and per-node restrictions.
    /// </summary>
    class InstructorNodesSimple : INodesInstructor
    {
        List<Node> _nodesmap;
        /// <summary>
        /// Each of the first nine nodes maps to all seven general branches, while Argument maps
        /// only to Branch.Argument.
        /// </summary>
        Dictionary<Node, List<Branch>> _branchesmap;
        Dictionary<Node, List<Tuple<Restriction, Object>>> _restrictionsmap;

        public InstructorNodesSimple()
        {
            _nodesmap = new List<Node>();
            _nodesmap.Add(Node.PostfixUnaryExpression);
            _nodesmap.Add(Node.BinaryExpression);
            _nodesmap.Add(Node.PrefixUnaryExpression);
            _nodesmap.Add(Node.LiteralExpression);
            _nodesmap.Add(Node.ConditionalExpression);
            _nodesmap.Add(Node.IdentifierName);
            _nodesmap.Add(Node.MemberAccessExpression);
            _nodesmap.Add(Node.InvocationExpression);
            _nodesmap.Add(Node.ParenthesizedExpression);

            _branchesmap = new Dictionary<Node, List<Branch>>();
            // Every node added so far gets its own new list of the same seven branches in the same
            // order, so changing one node's list leaves the others untouched.
            foreach (Node node in _nodesmap)
            {
                _branchesmap[node] = new List<Branch>();
                _branchesmap[node].Add(Branch.Body);
                _branchesmap[node].Add(Branch.Expression);
                _branchesmap[node].Add(Branch.LeftMember);
                _branchesmap[node].Add(Branch.RightMember);
                _branchesmap[node].Add(Branch.Condition);
                _branchesmap[node].Add(Branch.WhenTrue);
                _branchesmap[node].Add(Branch.WhenFalse);
            }

            // Argument is appended after the loop and given a list holding only Branch.Argument,
            // so Nodes yields ten entries with Argument last.
            _nodesmap.Add(Node.Argument);
            _branchesmap[Node.Argument] = new List<Branch>();
            _branchesmap[Node.Argument].Add(Branch.Argument);

            _restrictionsmap = new Dictionary<Node, List<Tuple<Restriction, Object>>>();

            _restrictionsmap[Node.Argument] = new List<Tuple<Restriction, Object>>();
            // Argument is the only node with a Reference restriction.
            _restrictionsmap[Node.Argument].Add(new Tuple<Restriction, Object>(Restriction.Reference, Reference.Outupt));

            // BinaryExpression and PrefixUnaryExpression each allow the same four operators, in
            // the same order as the parenthesized-element rule of the element instructor.
            _restrictionsmap[Node.BinaryExpression] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Node.BinaryExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.Equals));
            _restrictionsmap[Node.BinaryExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.LogicalAnd));
            _restrictionsmap[Node.BinaryExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.LogicalOr));
            _restrictionsmap[Node.BinaryExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.LogicalNot));

            _restrictionsmap[Node.PrefixUnaryExpression] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Node.PrefixUnaryExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.Equals));
            _restrictionsmap[Node.PrefixUnaryExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.LogicalAnd));
            _restrictionsmap[Node.PrefixUnaryExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.LogicalOr));
            _restrictionsmap[Node.PrefixUnaryExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, Operator.LogicalNot));

            _restrictionsmap[Node.PostfixUnaryExpression] = new List<Tuple<Restriction, Object>>();
            // Here the values are iterated directly as Operator, so no int unboxing is involved.
            // PostfixUnaryExpression gets one Operator restriction per declared value.
            foreach (Operator op in Enum.GetValues(typeof(Operator)))
            {
                _restrictionsmap[Node.PostfixUnaryExpression].Add(new Tuple<Restriction, Object>(Restriction.Operator, op));
            }

            // Invocation and member access restrictions repeat the element instructor's values
            // exactly.
            _restrictionsmap[Node.InvocationExpression] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Node.InvocationExpression].Add(new Tuple<Restriction, Object>(Restriction.Name, "Check"));
            _restrictionsmap[Node.InvocationExpression].Add(new Tuple<Restriction, Object>(Restriction.Arity, 2));
            _restrictionsmap[Node.InvocationExpression].Add(new Tuple<Restriction, Object>(Restriction.NameRegex, "^[\\w]{1,5}"));

            _restrictionsmap[Node.MemberAccessExpression] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Node.MemberAccessExpression].Add(new Tuple<Restriction, Object>(Restriction.Name, "item"));
            _restrictionsmap[Node.MemberAccessExpression].Add(new Tuple<Restriction, Object>(Restriction.NameRegex, "^[\\w]{1,5}"));
        }

        /// <summary>
        /// Returns the stored list, so it reflects the ten nodes set up in the constructor.
        /// </summary>
        public IEnumerable<Node> Nodes
        {
            get { return _nodesmap; }
        }

        /// <summary>
        /// Every node in Nodes has an entry, so the empty-list path is reached only for nodes
        /// outside that list, and each such call builds a new list.
        /// </summary>
        public IEnumerable<Branch> Branches(Node node)
        {
            if (_branchesmap.ContainsKey(node))
                return _branchesmap[node];
            else
                return new List<Branch>();
        }

        /// <summary>
        /// LiteralExpression, ConditionalExpression, IdentifierName and ParenthesizedExpression
        /// have no entry here and report no restrictions. In the element instructor, by contrast,
        /// ConditionalExpression and ParenthesizedExpression do carry restrictions.
        /// </summary>
        public IEnumerable<Tuple<Restriction, Object>> Restrictions(Node node)
        {
            if (_restrictionsmap.ContainsKey(node))
                return _restrictionsmap[node];
            else
                return new List<Tuple<Restriction, Object>>();
        }
    }

}
