using System;
using System.Collections.Generic;
using QInjection.Injector;
using QInjection.Injector.Contracts;


namespace QInjection.TestApp
{
    class InstructorNodes:IInstructor
    {
        List<Node> _nodesmap;
        Dictionary<Node, List<Branch>> _branchesmap;
        Dictionary<Node, List<Tuple<Restriction, object>>> _restrictionsmap;

        public InstructorNodes()
        {
            _nodesmap = new List<Node>();
           
            _nodesmap.Add(Node.Operand);
            _nodesmap.Add(Node.Operator);
            _nodesmap.Add(Node.Parentheses);
            _nodesmap.Add(Node.Quantifier);
            _nodesmap.Add(Node.Field);
            _nodesmap.Add(Node.Pointer);
            _nodesmap.Add(Node.QuantifierField);
            _nodesmap.Add(Node.QuantifierPointer);
            _nodesmap.Add(Node.Function);

            _branchesmap = new Dictionary<Node, List<Branch>>();
            foreach(Node n in _nodesmap)
            {
                _branchesmap[n] = new List<Branch>();
                _branchesmap[n].Add(Branch.Operator);
                _branchesmap[n].Add(Branch.Operand);
                _branchesmap[n].Add(Branch.Parentheses);
                _branchesmap[n].Add(Branch.Quantifier);
                _branchesmap[n].Add(Branch.QuantifierPointer);
                _branchesmap[n].Add(Branch.QuantifierField);
                _branchesmap[n].Add(Branch.Function);
            }
            _nodesmap.Add(Node.Root);
            _branchesmap[Node.Root] = new List<Branch>();
            _branchesmap[Node.Root].Add(Branch.Field);

            _restrictionsmap = new Dictionary<Node, List<Tuple<Restriction, object>>>();
            _restrictionsmap[Node.Root] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Node.Root].Add(new Tuple<Restriction, object>(Restriction.SupportRefuseReference, Reference.Pointer));

            #region Node.Operator - Restrictions
            _restrictionsmap[Node.Operator] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Node.Operator].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.Addition));
            _restrictionsmap[Node.Operator].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.Subtraction));
            _restrictionsmap[Node.Operator].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.Multiplication));
            _restrictionsmap[Node.Operator].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.OpenParenthesis));
           #endregion
            #region Node.Parentheses - Restrictions
            _restrictionsmap[Node.Parentheses] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Node.Parentheses].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.Addition));
            _restrictionsmap[Node.Parentheses].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.Subtraction));
            _restrictionsmap[Node.Parentheses].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.Multiplication));
            _restrictionsmap[Node.Parentheses].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.OpenParenthesis));
            #endregion
            #region Node.Operand - Restrictions
            _restrictionsmap[Node.Operand] = new List<Tuple<Restriction, object>>();
            foreach (Operator op in Enum.GetValues(typeof(Operator)))
            {
                _restrictionsmap[Node.Operand].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, op));
            }
            #endregion
            #region Node.QuantifierPointer - Restrictions
            _restrictionsmap[Node.QuantifierPointer] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Node.QuantifierPointer].Add(new Tuple<Restriction, object>(Restriction.WithName, "Check"));
            _restrictionsmap[Node.QuantifierPointer].Add(new Tuple<Restriction, object>(Restriction.WithArity, 2));
            _restrictionsmap[Node.QuantifierPointer].Add(new Tuple<Restriction, object>(Restriction.WithRegexExpression, @"^[\w]{1,5}"));

            #endregion
            #region Node.QuantifierField - Restrictions
            _restrictionsmap[Node.QuantifierField] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Node.QuantifierField].Add(new Tuple<Restriction, object>(Restriction.WithName, "item"));
            _restrictionsmap[Node.QuantifierField].Add(new Tuple<Restriction, object>(Restriction.WithRegexExpression, @"^[\w]{1,5}"));
            #endregion
        }
        #region IInstructor Members

        public IEnumerable<Element> Elements
        {
            get { return new List<Element>(); }
        }

        public IEnumerable<Node> Nodes
        {
            get { return _nodesmap; }
        }

        public IEnumerable<Branch> Branches(Node node)
        {
            if (_branchesmap.ContainsKey(node))
                return _branchesmap[node];
            return new List<Branch>();
        }

        public IEnumerable<Tuple<Restriction, object>> Restrictions(Element element)
        {
            return new List<Tuple<Restriction, object>>();
        }

        public IEnumerable<Tuple<Restriction, object>> Restrictions(Node node)
        {
            if (_restrictionsmap.ContainsKey(node))
                return _restrictionsmap[node];
            return new List<Tuple<Restriction, object>>();
        }

        #endregion
    }
}
