using System;
using System.Collections.Generic;
using QInjection.Injector;
using QInjection.Injector.Contracts;

namespace QInjection.TestApp
{
    class InstructorElements:IInstructor
    {
        List<Element> _elementsmap;
        Dictionary<Element, List<Tuple<Restriction, object>>> _restrictionsmap;

        public InstructorElements()
        {
            _elementsmap = new List<Element>();
            _elementsmap.Add(Element.Operand);
            _elementsmap.Add(Element.Operator);
            _elementsmap.Add(Element.Parentheses);
            _elementsmap.Add(Element.Quantifier);
            _elementsmap.Add(Element.Field);
            _elementsmap.Add(Element.QuantifierField);
            _elementsmap.Add(Element.QuantifierPointer);
            _elementsmap.Add(Element.Function);

            _restrictionsmap = new Dictionary<Element, List<Tuple<Restriction, object>>>();
            _restrictionsmap[Element.Operator] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Element.Operator].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.Addition));
            _restrictionsmap[Element.Operator].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.Subtraction));
            _restrictionsmap[Element.Operator].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.Multiplication));
            _restrictionsmap[Element.Operator].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, Operator.OpenParenthesis));

            _restrictionsmap[Element.Operand] = new List<Tuple<Restriction, object>>();
            foreach (Operator op in Enum.GetValues(typeof(Operator)))
            {
                _restrictionsmap[Element.Operand].Add(new Tuple<Restriction, object>(Restriction.BelongsTo, op));
            }

            _restrictionsmap[Element.QuantifierPointer] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Element.QuantifierPointer].Add(new Tuple<Restriction, object>(Restriction.WithName, "Check"));
            _restrictionsmap[Element.QuantifierPointer].Add(new Tuple<Restriction, object>(Restriction.WithArity, 2));
            _restrictionsmap[Element.QuantifierPointer].Add(new Tuple<Restriction, object>(Restriction.WithRegexExpression, @"^[\w]{1,5}"));


            _restrictionsmap[Element.QuantifierField] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Element.QuantifierField].Add(new Tuple<Restriction, object>(Restriction.WithName, "item"));
            _restrictionsmap[Element.QuantifierField].Add(new Tuple<Restriction, object>(Restriction.WithRegexExpression, @"^[\w]{1,5}"));

        }
        #region IInstructor Members

        public IEnumerable<Element> Elements
        {
            get { return _elementsmap;  }
        }

        public IEnumerable<Node> Nodes
        {
            get { return new List<Node>(); ; }
        }

        public IEnumerable<Branch> Branches(Node node)
        {
            return new List<Branch>();
        }

        public IEnumerable<Tuple<Restriction, object>> Restrictions(Element element)
        {
            if (_restrictionsmap.ContainsKey(element))
                return _restrictionsmap[element];
            return new List<Tuple<Restriction, object>>();
        }

        public IEnumerable<Tuple<Restriction, object>> Restrictions(Node node)
        {
            return new List<Tuple<Restriction, object>>();
        }

        #endregion
    }
}
