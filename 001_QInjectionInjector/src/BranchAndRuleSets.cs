/*
 * Holds the data structures for checking Roslyn syntax nodes against rules: a shared map from Node
 * values to syntax classes, sets of syntax types grouped by Branch, a queue of nodes waiting to be
 * visited, and rule records. RulesSet stores each RuleData by syntax type and restriction, but
 * only after RuleNodeMap confirms that the Node/Restriction pair is enabled. RulesSet.Validate
 * then casts a node to its type and hands each restriction's rule list to the matching
 * RuleValidator overload. Those overloads use the helpers in RuleValidator.cs. Validation returns
 * nothing on success and signals every failure by throwing an Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Roslyn.Compilers.CSharp;
using QInjection.Injector.Contracts;
using System.Text.RegularExpressions;

namespace QInjection.Injector
{
    #region Singleton for Mapping ENUM Node to TYPE
    /// <summary>
    /// Lazily created, process-wide singleton that resolves a Node value to the Roslyn syntax class
    /// it stands for, such as Node.Argument to ArgumentSyntax.
    /// </summary>
    internal class NodeToTypeMap
    {
        /// <summary>
        /// Marked volatile so that the unlocked null test in Instance sees a fully constructed map
        /// when another thread has published it.
        /// </summary>
        private static volatile NodeToTypeMap instance;
        private static object syncRoot = new Object();

        #region Internal Data
        /// <summary>
        /// Filled once in the constructor and only read afterwards, so concurrent lookups do not
        /// race with writes.
        /// </summary>
        private Dictionary<Node, Type> _map;
        #endregion

        #region Internal
        internal NodeToTypeMap()
        {
            _map = new Dictionary<Node, Type>();

            _map[Node.SimpleLambdaExpression] = typeof(SimpleLambdaExpressionSyntax);
            _map[Node.Parameter] = typeof(ParameterSyntax);
            _map[Node.BinaryExpression] = typeof(BinaryExpressionSyntax);
            _map[Node.PostfixUnaryExpression] = typeof(PostfixUnaryExpressionSyntax);
            _map[Node.PrefixUnaryExpression] = typeof(PrefixUnaryExpressionSyntax);
            _map[Node.ConditionalExpression] = typeof(ConditionalExpressionSyntax);
            _map[Node.ParenthesizedExpression] = typeof(ParenthesizedExpressionSyntax);
            _map[Node.InvocationExpression] = typeof(InvocationExpressionSyntax);
            _map[Node.Argument] = typeof(ArgumentSyntax);
            _map[Node.MemberAccessExpression] = typeof(MemberAccessExpressionSyntax);
            _map[Node.IdentifierName] = typeof(IdentifierNameSyntax);
            _map[Node.LiteralExpression] = typeof(LiteralExpressionSyntax);
        }
        #endregion

        #region Properties
        internal static NodeToTypeMap Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the map exists, and
                // the inner test stops two threads that both saw null from each building a map.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null) instance = new NodeToTypeMap();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Reads through the static instance, so obtain the object via Instance first; a Node with
        /// no entry in the constructor raises KeyNotFoundException from the dictionary.
        /// </summary>
        internal Type this[Node index]
        {
            get
            {
                if (instance == null) throw new Exception("Singleton NodeToType not instanciated");
                return instance._map[index];
            }
        }
        #endregion
    }
    #endregion

    #region Branch Set
    /// <summary>
    /// Groups syntax types under each Branch and keeps each type at most once per branch.
    /// </summary>
    internal class BranchSet
    {
        #region Internal Data
        private Dictionary<Branch, List<Type>> _branches;
        #endregion

        #region Internal
        internal BranchSet()
        {
            _branches = new Dictionary<Branch, List<Type>>();
        }

        #endregion

        #region Properties
        internal List<Type> this[Branch branch]
        {
            get
            {
                // Throws KeyNotFoundException for a branch that was never passed to Add, so test
                // with ContainsKey first.
                return _branches[branch];
            }
        }
        #endregion

        #region Methods
        internal void Add(Branch branch, Type ntype)
        {
            // The list is created on first use, so a branch appears in the set only after at least
            // one type was added under it.
            if (!_branches.ContainsKey(branch)) _branches[branch] = new List<Type>();
            // Contains compares Type objects, so adding typeof(ArgumentSyntax) twice to one branch
            // leaves a single entry.
            if (!_branches[branch].Contains(ntype)) _branches[branch].Add(ntype);
        }

        internal bool ContainsKey(Branch branch)
        {
            return (_branches.ContainsKey(branch));
        }

        /// <summary>
        /// Counts branches, not the types stored under them.
        /// </summary>
        internal int Count()
        {
            return (_branches.Count());
        }

        #endregion
    }
    #endregion

    #region Queue Map
    /// <summary>
    /// First-in, first-out work list of syntax nodes; the typed overloads push a whole member or
    /// statement list in its source order.
    /// </summary>
    internal class QueueSyntax : IEnumerable<SyntaxNode>
    {
        #region Internal Data
        private Queue<SyntaxNode> _codequeue;
        #endregion

        #region Internal
        internal QueueSyntax()
        {
            _codequeue = new Queue<SyntaxNode>();
        }
        #endregion

        #region Methods
        internal void Enqueue(SyntaxNode node)
        {
            _codequeue.Enqueue(node);
        }

        internal void Enqueue(SyntaxList<SyntaxNode> nodeList)
        {
            foreach (SyntaxNode node in nodeList) _codequeue.Enqueue(node);
        }

        internal void Enqueue(SyntaxList<MemberDeclarationSyntax> memberList)
        {
            foreach (MemberDeclarationSyntax member in memberList) _codequeue.Enqueue(member);
        }

        internal void Enqueue(SyntaxList<StatementSyntax> syntaxList)
        {
            foreach (StatementSyntax node in syntaxList) _codequeue.Enqueue(node);
        }

        /// <summary>
        /// Returns null on an empty queue instead of throwing, so callers can loop until they
        /// receive null.
        /// </summary>
        internal SyntaxNode Dequeue()
        {
            if (_codequeue.Count() > 0)
                return _codequeue.Dequeue();
            else
                return null;
        }

        /// <summary>
        /// Enumerates without removing anything; enqueuing or dequeuing during the loop invalidates
        /// the enumerator, as with any Queue&lt;T&gt;.
        /// </summary>
        public IEnumerator<SyntaxNode> GetEnumerator()
        {
            return _codequeue.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _codequeue.GetEnumerator();
        }
        #endregion
    }
    #endregion

    #region Ruler Set
    /// <summary>
    /// One restriction plus its single parameter value; each Set call replaces the value stored by
    /// any earlier call.
    /// </summary>
    internal class RuleData
    {
        #region Internal Data
        private Restriction _rule;
        private Branch? _branch;
        private Object _value;
        #endregion

        #region Properties
        public Restriction Rule
        {
            get
            {
                return _rule;
            }
        }


        /// <summary>
        /// The validators cast this by Rule: Operator for Operator, String for Name, Regex for
        /// NameRegex, Int32 for Arity and Reference for Reference. A value set with another
        /// overload makes that cast throw InvalidCastException during validation.
        /// </summary>
        public Object Value
        {
            get
            {
                return _value;
            }
        }
        #endregion

        #region Internal
        internal RuleData(Restriction rule, Branch? branch = null)
        {
            _rule = rule;
            _branch = branch;
        }

        internal void Set(Int32 intvalue)
        {
            _value = intvalue;
        }

        internal void Set(Operator _operator)
        {
            _value = _operator;
        }

        internal void Set(String name)
        {
            _value = name;
        }

        internal void Set(Regex regex)
        {
            _value = regex;
        }

        internal void Set (Reference reference)
        {
            _value = reference;
        }


        #endregion
    }
    #endregion

    #region Rule Node Map
    /// <summary>
    /// Table of which restrictions may be attached to which Node kinds; RulesSet consults it before
    /// storing a rule.
    /// </summary>
    internal class RuleNodeMap
    {
        #region Internal Data
        /// <summary>
        /// Internal Key to determine what rule are implemented for a type
        /// </summary>
        private Dictionary<Node, Dictionary<Restriction, Boolean>> _map;
        #endregion

        #region Internal
        internal RuleNodeMap()
        {
            _map = new Dictionary<Node, Dictionary<Restriction, bool>>();                   //Node
            // Every defined Node and Restriction pair first gets false, so SupportRuleOnNode
            // answers any defined pair instead of failing on a missing key.
            foreach (var node in Enum.GetValues(typeof(Node)))
            {
                _map[(Node)node] = new Dictionary<Restriction, bool>();                     //Rule

                foreach (var rule in Enum.GetValues(typeof(Restriction)))
                {
                    _map[(Node)node][(Restriction)rule] = false;
                }
            }
            // Only these pairs are enabled; e.g. Arity is allowed on InvocationExpression but not
            // on MemberAccessExpression, while SimpleLambdaExpression, Parameter,
            // ConditionalExpression, ParenthesizedExpression, IdentifierName and LiteralExpression
            // allow none.
            _map[Node.BinaryExpression][Restriction.Operator] = true;
            _map[Node.MemberAccessExpression][Restriction.Name] = true;
            _map[Node.MemberAccessExpression][Restriction.NameRegex] = true;
            _map[Node.InvocationExpression][Restriction.Arity] = true;
            _map[Node.InvocationExpression][Restriction.Name] = true;
            _map[Node.InvocationExpression][Restriction.NameRegex] = true;
            _map[Node.Argument][Restriction.Reference] = true;
            _map[Node.PrefixUnaryExpression][Restriction.Operator] = true;
            _map[Node.PostfixUnaryExpression][Restriction.Operator] = true;
        }
        #endregion

        internal Boolean SupportRuleOnNode(Node node, Restriction ruleType)
        {
            // An integer cast to Node or Restriction outside the enum's defined values has no key
            // and throws KeyNotFoundException.
            return _map[node][ruleType];
        }
    }
    #endregion

    #region Rule Set
    /// <summary>
    /// Collects rules keyed first by syntax type and then by restriction, and checks nodes against
    /// them.
    /// </summary>
    internal class RulesSet
    {
        #region Internal Data
        private Dictionary<Type, Dictionary<Restriction, List<RuleData>>> _noderules_set;
        private RuleNodeMap _rulenodemap;
        #endregion

        #region Internal
        internal RulesSet()
        {
            _noderules_set = new Dictionary<Type, Dictionary<Restriction, List<RuleData>>>();
            _rulenodemap = new RuleNodeMap();
        }

        /// <summary>
        /// The Node argument only decides whether the rule is accepted; storage is keyed by ntype,
        /// so node and ntype are expected to describe the same syntax kind.
        /// </summary>
        internal void Add(Node node, Type ntype, RuleData rdata)
        {
            // A pair that RuleNodeMap does not enable is dropped silently, with no exception, so
            // that rule never takes part in Validate.
            if (_rulenodemap.SupportRuleOnNode(node, rdata.Rule))
            {
                if (!_noderules_set.ContainsKey(ntype)) _noderules_set[ntype] = new Dictionary<Restriction, List<RuleData>>();
                if (!_noderules_set[ntype].ContainsKey(rdata.Rule)) _noderules_set[ntype][rdata.Rule] = new List<RuleData>();
                // Rules accumulate: two Operator rules for BinaryExpressionSyntax end up in one
                // list, which the validator treats as the set of allowed operators.
                _noderules_set[ntype][rdata.Rule].Add(rdata);
            }
        }

        /// <summary>
        /// Does nothing when no rule was stored for ntype; otherwise it calls one validator per
        /// restriction, and the first failing rule ends the loop with its exception.
        /// </summary>
        internal void Validate(Type ntype, SyntaxNode node)
        {
            if (_noderules_set.ContainsKey(ntype))
            {
                Dictionary<Restriction, List<RuleData>> map = _noderules_set[ntype];
                foreach(var item in map)
                {
                    // Each cast must agree with ntype or it throws InvalidCastException; types
                    // absent from this chain, such as SimpleLambdaExpressionSyntax, pass through
                    // with no checks.
                    if (ntype == typeof(Roslyn.Compilers.CSharp.BinaryExpressionSyntax))
                        RuleValidator.Validate(ntype, (BinaryExpressionSyntax)node, item.Key, item.Value);
                    else if (ntype == typeof(Roslyn.Compilers.CSharp.LiteralExpressionSyntax))
                        RuleValidator.Validate(ntype, (LiteralExpressionSyntax)node, item.Key, item.Value);
                    else if (ntype == typeof(Roslyn.Compilers.CSharp.IdentifierNameSyntax))
                        RuleValidator.Validate(ntype, (IdentifierNameSyntax)node, item.Key, item.Value);
                    else if (ntype == typeof(Roslyn.Compilers.CSharp.ParameterSyntax))
                        RuleValidator.Validate(ntype, (ParameterSyntax)node, item.Key, item.Value);
                    else if (ntype == typeof(Roslyn.Compilers.CSharp.MemberAccessExpressionSyntax))
                        RuleValidator.Validate(ntype, (MemberAccessExpressionSyntax)node, item.Key, item.Value);
                    else if (ntype == typeof(Roslyn.Compilers.CSharp.InvocationExpressionSyntax))
                        RuleValidator.Validate(ntype, (InvocationExpressionSyntax)node, item.Key, item.Value);
                    else if (ntype == typeof(Roslyn.Compilers.CSharp.ArgumentSyntax))
                        RuleValidator.Validate(ntype, (ArgumentSyntax)node, item.Key, item.Value);
                    else if (ntype == typeof(Roslyn.Compilers.CSharp.PrefixUnaryExpressionSyntax))
                        RuleValidator.Validate(ntype, (PrefixUnaryExpressionSyntax)node, item.Key, item.Value);
                    else if (ntype == typeof(Roslyn.Compilers.CSharp.PostfixUnaryExpressionSyntax))
                        RuleValidator.Validate(ntype, (PostfixUnaryExpressionSyntax)node, item.Key, item.Value);
                    else if (ntype == typeof(Roslyn.Compilers.CSharp.ConditionalExpressionSyntax))
                        RuleValidator.Validate(ntype, (ConditionalExpressionSyntax)node, item.Key, item.Value);
                }
            }

        }
        #endregion
    }
    #endregion

    #region Rule Validator
    internal partial class RuleValidator
    {
        #region Implementation of Validation
        /// <summary>
        /// RulesSet.Validate picks the overload from the static type of its cast; each overload
        /// accepts only the restrictions that RuleNodeMap enables for its node kind and throws for
        /// any other.
        /// </summary>
        internal static void Validate(Type ntype, BinaryExpressionSyntax node,
            Restriction ruleType, List<RuleData> list)
        {
            switch(ruleType)
            {
                case Restriction.Operator:
                    //Check the operator
                    var operators = list.Select(x => (Operator)x.Value).ToList();
                    RuleValidator.CheckOperator(ntype, node.OperatorToken ,operators);
                    break;
                default:
                    throw new Exception(String.Format("Rule {0} Not Supported on {1}", ruleType, ntype.FullName));
            }

        }
        /// <summary>
        /// No restriction is supported on identifiers, literals, parameters or conditionals, so
        /// these overloads throw for whatever restriction reaches them.
        /// </summary>
        internal static void Validate(Type ntype, IdentifierNameSyntax node, 
            Restriction ruleType, List<RuleData> list)
        {
            throw new Exception(String.Format("Rule {0} not supported on {1}", ruleType, ntype.FullName));
        }

        internal static void Validate(Type ntype, LiteralExpressionSyntax node,
            Restriction ruleType, List<RuleData> list)
        {
            throw new Exception(String.Format("Rule {0} not supported on {1}", ruleType, ntype.FullName));
        }
        internal static void Validate(Type ntype, ParameterSyntax node,
            Restriction ruleType, List<RuleData> list)
        {
            throw new Exception(String.Format("Rule {0} not supported on {1}", ruleType, ntype.FullName));
        }

        internal static void Validate(Type ntype, MemberAccessExpressionSyntax node,
            Restriction ruleType, List<RuleData> list)
        {
            List<String> names;
            String name;
            List<Regex> namesregex;
            
            switch (ruleType)
            {
                case Restriction.Name:
                    // Names of other shapes, such as a generic name, are rejected with an
                    // exception instead of being compared.
                    if (node.Name is IdentifierNameSyntax)
                    {
                        names = list.Select(x => (String)x.Value).ToList();
                        // ValueText gives the identifier without a verbatim @ prefix, so @class is
                        // compared as "class".
                        name = (node.Name as IdentifierNameSyntax).Identifier.ValueText;
                        RuleValidator.CheckName(ntype, name, names);
                    }
                    else
                    {
                        throw new Exception("Only IdentifierNameSyntax are supported as Name of MemberAccessExpressionSyntax");
                    }
                    break;
                case Restriction.NameRegex:
                    if (node.Name is IdentifierNameSyntax)
                    {
                        // Every pattern in the list must match, not just one; see CheckNameRegex.
                        namesregex = list.Select(x => (Regex)x.Value).ToList();
                        name = (node.Name as IdentifierNameSyntax).Identifier.ValueText;
                        RuleValidator.CheckNameRegex(ntype, name, namesregex);
                    }
                    else
                    {
                        throw new Exception("Only IdentifierNameSyntax are supported as Name of MemberAccessExpressionSyntax");
                    }
                    break;
                default:
                    throw new Exception(String.Format("Rule {0} not supported on {1}", ruleType, ntype.FullName));
            }
        }

        internal static void Validate(Type ntype, InvocationExpressionSyntax node,
            Restriction ruleType, List<RuleData> list)
        {
            int args;
            MemberAccessExpressionSyntax member;
            String name;
            List<String> names;
            List<Regex> nameregex;
            
            switch (ruleType)
            {
                case Restriction.Arity:
                    args = 0; //Zero-arity
                    // A missing argument list counts as zero arguments.
                    if (node.ArgumentList != null) args = node.ArgumentList.Arguments.Count();

                    // Only the first rule's value is compared; e.g. x.Foo(a, b) reads 2 and throws
                    // against an Arity rule of 3.
                    if (args != (Int32)list[0].Value) throw new Exception(
                        String.Format("Arity error on node {0} (read {1} but expected {2})", ntype, args, (Int32)list[0].Value));

                    break;
                
                case Restriction.Name:
                    // Only calls made through member access, such as obj.Method(), are checked; a
                    // bare Method() call throws here.
                    if (node.Expression is MemberAccessExpressionSyntax)
                    {
                        member = (node.Expression as MemberAccessExpressionSyntax);
                        if (member.Name is IdentifierNameSyntax)
                        {
                            names = list.Select(x => (String)x.Value).ToList();
                            name = (member.Name as IdentifierNameSyntax).Identifier.ValueText;
                            RuleValidator.CheckName(ntype, name, names);
                        }
                        else
                        {
                            throw new Exception("Only IdentifierNameSyntax are supported as Name of MemberAccessExpressionSyntax");
                        }

                    }
                    else
                    {
                        throw new Exception("Only MemberAccessExpressionSyntax are supported as entity of InvocationExpressionSyntax");
                    }
                    break;
                case Restriction.NameRegex:
                    // Same shape requirements as the Name case, but the method name is tested
                    // against patterns instead of exact strings.
                    if (node.Expression is MemberAccessExpressionSyntax)
                    {
                        member = (node.Expression as MemberAccessExpressionSyntax);
                        if (member.Name is IdentifierNameSyntax)
                        {
                            nameregex = list.Select(x => (Regex)x.Value).ToList();
                            name = (member.Name as IdentifierNameSyntax).Identifier.ValueText;
                            RuleValidator.CheckNameRegex(ntype, name, nameregex);
                        }
                        else
                        {
                            throw new Exception("Only IdentifierNameSyntax are supported as Name of MemberAccessExpressionSyntax");
                        }

                    }
                    else
                    {
                        throw new Exception("Only MemberAccessExpressionSyntax are supported as entity of InvocationExpressionSyntax");
                    }
                    break;
                default:
                    throw new Exception(String.Format("Rule {0} not supported on {1}", ruleType, ntype.FullName));
            }
        }

        internal static void Validate(Type ntype, ArgumentSyntax node, 
            Restriction ruleType, List<RuleData> list)
        {
            switch(ruleType)
            {
                case Restriction.Reference:
                    // RefOrOutKeyword has Kind None for a plain argument, which passes without any
                    // check.
                    SyntaxToken Token = node.RefOrOutKeyword;

                    if (Token.Kind != SyntaxKind.None)
                    {
                        // Any keyword other than out is treated as ref.
                        Reference reference = Token.Kind == SyntaxKind.OutKeyword ? Reference.Out : Reference.Ref;
                        // The keyword must appear in exactly one rule; an out argument against
                        // rules Out and Out counts 2 and throws as malformed, and against a single
                        // Ref rule it counts 0 and throws.
                        int found = list.Where(x => (Reference)x.Value == reference).Count();
                        
                        if (found == 0)
                            throw new Exception(String.Format("Token {0} not supported for node {1}", reference, ntype));
                        else if (found > 1)
                            throw new Exception(String.Format("Malformed name-rule for node {0} with name {1}", ntype, reference));
                    }
                    break;
                default:
                    throw new Exception(String.Format("Rule {0} not supported on {1}", ruleType, ntype.FullName));
            }
        }
        
        /// <summary>
        /// Prefix forms such as -x or ++x, and postfix forms such as x++, are checked through their
        /// operator token exactly as binary operators are.
        /// </summary>
        internal static void Validate(Type ntype, PrefixUnaryExpressionSyntax node, 
            Restriction ruleType, List<RuleData> list)
        {
            switch (ruleType)
            {
                case Restriction.Operator:
                    //Check the operator
                    var operators = list.Select(x => (Operator)x.Value).ToList();
                    RuleValidator.CheckOperator(ntype, node.OperatorToken, operators);
                    break;
                default:
                    throw new Exception(String.Format("Rule {0} Not Supported on {1}", ruleType, ntype.FullName));
            }
        }

        internal static void Validate(Type ntype, PostfixUnaryExpressionSyntax node,
            Restriction ruleType, List<RuleData> list)
        {
            switch (ruleType)
            {
                case Restriction.Operator:
                    //Check the operator
                    var operators = list.Select(x => (Operator)x.Value).ToList();
                    RuleValidator.CheckOperator(ntype, node.OperatorToken, operators);
                    break;
                default:
                    throw new Exception(String.Format("Rule {0} Not Supported on {1}", ruleType, ntype.FullName));
            }
        }

        internal static void Validate(Type ntype, ConditionalExpressionSyntax node,
            Restriction ruleType, List<RuleData> list)
        {
            throw new Exception(String.Format("Rule {0} not supported on {1}", ruleType, ntype.FullName));
        }

        /// <summary>
        /// Fallback for a plain SyntaxNode static type; it throws on every call.
        /// </summary>
        internal static void Validate(Type ntype, SyntaxNode node,
            Restriction ruleType, List<RuleData> list)
        {
            throw new Exception("RuleValidator not supported");
        }
        #endregion
    }
    #endregion
}
