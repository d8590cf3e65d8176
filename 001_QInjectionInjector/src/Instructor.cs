/*
 * Keeps a map from each Element to a list of Node/Branch pairs, filled one pair at a time by Add
 * or replaced whole through the indexer setter. Reads go through SafeGet, so an unknown key yields
 * a new empty list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QInjection.Injector.Contracts;

namespace QInjection.Injector
{
    public class Instructor : IConfigurator
    {
        Dictionary<Element, List<Tuple<Node, Branch>>> _map;

        public Instructor()
        {
            _map = new Dictionary<Element, List<Tuple<Node, Branch>>>();
        }

        /// <summary>
        /// For a known key this returns the stored list itself, so later Adds to that key show up
        /// in it.
        /// </summary>
        IEnumerable<Tuple<Node, Branch>> SafeGet(Element key)
        {
            List<Tuple<Node, Branch>> e = null;
            if (_map.TryGetValue(key, out e))
                return e;
            else
                return new List<Tuple<Node, Branch>>();
        }

        public void Add(Element key, Tuple<Node, Branch> item)
        {
            if (!_map.ContainsKey(key))
                _map[key] = new List<Tuple<Node, Branch>>();
            _map[key].Add(item);
        }

        public IEnumerable<Tuple<Node, Branch>> this[Element key]
        {
            get
            {
                return SafeGet(key);

            }
            set
            {
                // Copies the sequence with ToList and replaces any list already held for the key.
                _map[key] = value.ToList();
            }
        }

        public IEnumerable<Element> Elements
        {
            get { return _map.Keys.ToList(); }
        }

        public IEnumerable<Tuple<Node, Branch>> Tuples(Element key)
        {
            return SafeGet(key);
        }

    }
}
