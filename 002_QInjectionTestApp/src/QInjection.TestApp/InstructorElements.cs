/*
 * Drives the injector from element-level settings: the constructor fills a fixed list of accepted
 * syntax elements and a table of restrictions per element, and the IInstructor members hand these
 * out on request. The node-side members (Nodes, Branches, Restrictions by node) always return new
 * empty lists, so everything this instructor supplies is keyed by Element. Nothing changes after
 * construction; each call reads the same two collections.
 */
using System;
using System.Collections.Generic;
using QInjection.Injector;
using QInjection.Injector.Contracts;

namespace QInjection.TestApp
{
    class InstructorElements:IInstructor
    {
        /// <summary>
        /// Accepted elements in insertion order; Elements returns this list itself, so it holds
        /// exactly the eight values added in the constructor.
        /// </summary>
        List<Element> _elementsmap;
        /// <summary>
        /// Restriction table keyed by element; each tuple pairs a Restriction kind with its value,
        /// such as (Operator, Plus) or (Arity, 2). Elements with no entry here have no
        /// restrictions.
        /// </summary>
        Dictionary<Element, List<Tuple<Restriction, object>>> _restrictionsmap;

        public InstructorElements()
        {
            _elementsmap = new List<Element>();
            _elementsmap.Add(Element.LiteralExpression);
            _elementsmap.Add(Element.BinaryExpression);
            _elementsmap.Add(Element.ParenthesizedExpression);
            _elementsmap.Add(Element.ConditionalExpression);
            _elementsmap.Add(Element.IdentifierName);
            _elementsmap.Add(Element.MemberAccessExpression);
            _elementsmap.Add(Element.InvocationExpression);
            _elementsmap.Add(Element.UnaryExpression);

            _restrictionsmap = new Dictionary<Element, List<Tuple<Restriction, object>>>();
            _restrictionsmap[Element.BinaryExpression] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Element.BinaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.Plus));
            _restrictionsmap[Element.BinaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.Minus));
            _restrictionsmap[Element.BinaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.Product));
            _restrictionsmap[Element.BinaryExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.None));

            _restrictionsmap[Element.LiteralExpression] = new List<Tuple<Restriction, object>>();
            // Enum.GetValues yields every Operator member, None included, so literals get one
            // Operator restriction per enum value rather than a hand-picked subset.
            foreach (Operator op in Enum.GetValues(typeof(Operator)))
            {
                _restrictionsmap[Element.LiteralExpression].Add(new Tuple<Restriction, object>(Restriction.Operator, op));
            }

            _restrictionsmap[Element.InvocationExpression] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Element.InvocationExpression].Add(new Tuple<Restriction, object>(Restriction.Name, "Check"));
            _restrictionsmap[Element.InvocationExpression].Add(new Tuple<Restriction, object>(Restriction.Arity, 2));
            // As a .NET regex the pattern is anchored only at the start, so it matches any name
            // beginning with one to five word characters: "Check" matches, and so does "Checked",
            // because nothing follows the {1,5}.
            _restrictionsmap[Element.InvocationExpression].Add(new Tuple<Restriction, object>(Restriction.NameRegex, @"^[\w]{1,5}"));


            _restrictionsmap[Element.MemberAccessExpression] = new List<Tuple<Restriction, object>>();
            _restrictionsmap[Element.MemberAccessExpression].Add(new Tuple<Restriction, object>(Restriction.Name, "item"));
            _restrictionsmap[Element.MemberAccessExpression].Add(new Tuple<Restriction, object>(Restriction.NameRegex, @"^[\w]{1,5}"));

        }
        #region IInstructor Members

        public IEnumerable<Element> Elements
        {
            get { return _elementsmap;  }
        }

        public IEnumerable<Node> Nodes
        {
            // Node-based configuration is not used by this instructor, so a new empty list is
            // returned on every call.
            get { return new List<Node>(); ; }
        }

        public IEnumerable<Branch> Branches(Node node)
        {
            return new List<Branch>();
        }

        public IEnumerable<Tuple<Restriction, object>> Restrictions(Element element)
        {
            // A known element gets the stored list itself, not a copy, so changes made through the
            // result appear in later calls; an unknown element gets a new empty list.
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
