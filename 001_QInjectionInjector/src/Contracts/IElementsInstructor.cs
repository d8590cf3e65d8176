/*
 * Contract listing Elements and, per Element, Restriction kinds paired with object-typed values.
 */
using System;
using System.Collections.Generic;

namespace QInjection.Injector.Contracts
{
    public interface IElementsInstructor
    {
        IEnumerable<Element> Elements { get; }
        IEnumerable<Tuple<Restriction, object>> Restrictions(Element element);
    }
}
