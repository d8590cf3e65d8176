using QInjection.Injector;
using QInjection.Injector.Contracts;
using System;
using System.Collections.Generic;

namespace QInjection.TestApp
{
    class TestSets
    {
        string[] __ValidExpressionsSprint3;
        internal string[] ValidExpressionsSprint3
        {
            get { return this.__ValidExpressionsSprint3; }
            set { this.__ValidExpressionsSprint3 = value; }
        }

        internal TestSets()
        {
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
                "x => x.Check(x.Check(x ? x.Check(x ? x : 1, x + 1)x : 1, x + 1) ? x : 1, x + 1) && !x && (x + 1 == 2)",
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


    class InstructorElementsSimple : IElementsInstructor
    {
        List<Element> _elementsmap;
        Dictionary<Element, List<Tuple<Restriction, Object>>> _restrictionsmap;

        public InstructorElementsSimple()
        {
            _elementsmap = new List<Element>();
            _elementsmap.Add(Element.Method);
            _elementsmap.Add(Element.ReturnType);
            _elementsmap.Add(Element.Class);
            _elementsmap.Add(Element.Variable);
            _elementsmap.Add(Element.Operator);
            _elementsmap.Add(Element.Reference);
            _elementsmap.Add(Element.MethodCall);
            _elementsmap.Add(Element.Constant);

            _restrictionsmap = new Dictionary<Element, List<Tuple<Restriction, object>>>();
            _restrictionsmap[Element.ReturnType] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Element.ReturnType].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.Equal));
            _restrictionsmap[Element.ReturnType].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.And));
            _restrictionsmap[Element.ReturnType].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.Or));
            _restrictionsmap[Element.ReturnType].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.Not));

            _restrictionsmap[Element.Method] = new List<Tuple<Restriction, Object>>();
            foreach (Int32 val in Enum.GetValues(typeof(Operator)))
            {
                _restrictionsmap[Element.Method].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, (Operator)val));
            }

            _restrictionsmap[Element.MethodCall] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Element.MethodCall].Add(new Tuple<Restriction, Object>(Restriction.IdentifierEquals, "Check"));
            _restrictionsmap[Element.MethodCall].Add(new Tuple<Restriction, Object>(Restriction.InParamsCountEquals, 2));
            _restrictionsmap[Element.MethodCall].Add(new Tuple<Restriction, Object>(Restriction.IdentifierMatches, "^[\\w]{1,5}"));

            _restrictionsmap[Element.Reference] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Element.Reference].Add(new Tuple<Restriction, Object>(Restriction.IdentifierEquals, "item"));
            _restrictionsmap[Element.Reference].Add(new Tuple<Restriction, Object>(Restriction.IdentifierMatches, "^[\\w]{1,5}"));
        }

        public IEnumerable<Element> Elements
        {
            get { return _elementsmap; }
        }

        public IEnumerable<Tuple<Restriction, Object>> Restrictions(Element element)
        {
            if (_restrictionsmap.ContainsKey(element))
                return _restrictionsmap[element];
            else
                return new List<Tuple<Restriction, Object>>();
        }
    }

    class InstructorNodesSimple : INodesInstructor
    {
        List<Node> _nodesmap;
        Dictionary<Node, List<Branch>> _branchesmap;
        Dictionary<Node, List<Tuple<Restriction, Object>>> _restrictionsmap;

        public InstructorNodesSimple()
        {
            _nodesmap = new List<Node>();
            _nodesmap.Add(Node.ClassNode);
            _nodesmap.Add(Node.OperatorNode);
            _nodesmap.Add(Node.LiteralNode);
            _nodesmap.Add(Node.ConstantNode);
            _nodesmap.Add(Node.MethodNode);
            _nodesmap.Add(Node.VariableNode);
            _nodesmap.Add(Node.ReferenceNode);
            _nodesmap.Add(Node.MethodCallNode);
            _nodesmap.Add(Node.ReturnTypeNode);

            _branchesmap = new Dictionary<Node, List<Branch>>();
            foreach (Node node in _nodesmap)
            {
                _branchesmap[node] = new List<Branch>();
                _branchesmap[node].Add(Branch.MethodBranch);
                _branchesmap[node].Add(Branch.UnaryLeftBranch);
                _branchesmap[node].Add(Branch.BinaryLeftBranch);
                _branchesmap[node].Add(Branch.BinaryRightBranch);
                _branchesmap[node].Add(Branch.UnaryRightBranch);
                _branchesmap[node].Add(Branch.ParamBranch);
                _branchesmap[node].Add(Branch.PredicatedBranch);
            }

            _nodesmap.Add(Node.PredicatedNode);
            _branchesmap[Node.PredicatedNode] = new List<Branch>();
            _branchesmap[Node.PredicatedNode].Add(Branch.ExpressionBranch);

            _restrictionsmap = new Dictionary<Node, List<Tuple<Restriction, Object>>>();

            _restrictionsmap[Node.PredicatedNode] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Node.PredicatedNode].Add(new Tuple<Restriction, Object>(Restriction.ReferenceTypeEquals, Reference.ResultX));

            _restrictionsmap[Node.OperatorNode] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Node.OperatorNode].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.Equal));
            _restrictionsmap[Node.OperatorNode].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.And));
            _restrictionsmap[Node.OperatorNode].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.Or));
            _restrictionsmap[Node.OperatorNode].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.Not));

            _restrictionsmap[Node.LiteralNode] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Node.LiteralNode].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.Equal));
            _restrictionsmap[Node.LiteralNode].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.And));
            _restrictionsmap[Node.LiteralNode].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.Or));
            _restrictionsmap[Node.LiteralNode].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, Operator.Not));

            _restrictionsmap[Node.ClassNode] = new List<Tuple<Restriction, Object>>();
            foreach (Operator op in Enum.GetValues(typeof(Operator)))
            {
                _restrictionsmap[Node.ClassNode].Add(new Tuple<Restriction, Object>(Restriction.ParentHasOperator, op));
            }

            _restrictionsmap[Node.MethodCallNode] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Node.MethodCallNode].Add(new Tuple<Restriction, Object>(Restriction.IdentifierEquals, "Check"));
            _restrictionsmap[Node.MethodCallNode].Add(new Tuple<Restriction, Object>(Restriction.InParamsCountEquals, 2));
            _restrictionsmap[Node.MethodCallNode].Add(new Tuple<Restriction, Object>(Restriction.IdentifierMatches, "^[\\w]{1,5}"));

            _restrictionsmap[Node.ReferenceNode] = new List<Tuple<Restriction, Object>>();
            _restrictionsmap[Node.ReferenceNode].Add(new Tuple<Restriction, Object>(Restriction.IdentifierEquals, "item"));
            _restrictionsmap[Node.ReferenceNode].Add(new Tuple<Restriction, Object>(Restriction.IdentifierMatches, "^[\\w]{1,5}"));
        }

        public IEnumerable<Node> Nodes
        {
            get { return _nodesmap; }
        }

        public IEnumerable<Branch> Branches(Node node)
        {
            if (_branchesmap.ContainsKey(node))
                return _branchesmap[node];
            else
                return new List<Branch>();
        }

        public IEnumerable<Tuple<Restriction, Object>> Restrictions(Node node)
        {
            if (_restrictionsmap.ContainsKey(node))
                return _restrictionsmap[node];
            else
                return new List<Tuple<Restriction, Object>>();
        }
    }

}
