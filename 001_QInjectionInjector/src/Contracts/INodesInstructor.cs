/*
 * Contract listing Nodes and, per Node, its Branches plus Restriction kinds paired with
 * object-typed values.
 */
using System;
using System.Collections.Generic;

namespace QInjection.Injector.Contracts
{
    public interface INodesInstructor
    {
        IEnumerable<Node> Nodes { get; }
        IEnumerable<Branch> Branches(Node node);
        IEnumerable<Tuple<Restriction, object>> Restrictions(Node node);
    }
}
