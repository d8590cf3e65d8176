/*
 * Contract associating Element keys with Node–Branch pairs, added singly through Add and read back
 * per key.
 */
using System;
using System.Collections.Generic;

namespace QInjection.Injector.Contracts
{
    public interface IConfigurator
    {
        void Add(Element key, Tuple<Node, Branch> item);
        IEnumerable<Tuple<Node, Branch>> this[Element key] { get; set; }
        IEnumerable<Element> Elements { get; }
        IEnumerable<Tuple<Node, Branch>> Tuples(Element key);
    }
}
