/*
 * Checks that a caller-supplied C# lambda string has an allowed shape, then runs it as a LINQ
 * Where filter over items taken from a provider. The constructor stores the text. Calls to Support
 * register which syntax node types each SQEC stage allows, and they must come first, because
 * Validate throws when a stage it reaches has no registrations. Validate wraps the text in a
 * namespace, class and method, parses it with Roslyn and walks down to the single expression. It
 * then checks the lambda, its binary body and both operands against the registered types.
 * GetIntegers, Get and GenericGet each validate first, then compile a small Executor class in a
 * Roslyn script session whose host object is the provider, so the script can call
 * SqueryGetIEnumerable directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace RoslynTrainingConsole
{
    class SQuery
    {
        /// <summary>
        /// The raw lambda text, used both for the syntax check and pasted verbatim into the
        /// generated script code.
        /// </summary>
        String _expression;
        /// <summary>
        /// Allowed syntax node types for each validation stage; it is filled only through Support
        /// and read by the recursive Validate.
        /// </summary>
        Dictionary<SQEC, List<Type>> _capabilities;
        public SQuery(String expression)
        {
            // Rejecting empty text here means CreateWrapperCode and the generated Where call
            // always have something to parse.
            if (String.IsNullOrEmpty(expression))
                throw new Exception("Expression is null or empty");
            _expression = expression;
            _capabilities =  new Dictionary<SQEC, List<Type>>();
        }

        /// <summary>
        /// Places the expression as the whole body of a method so that the parser treats it as a
        /// statement; for example "x =&gt; x &gt; 5" ends up between the method's braces.
        /// </summary>
        String CreateWrapperCode()
        {
            StringBuilder code = new StringBuilder();
            code.Append("namespace WrapperNameSpace { class WrapperClass { static void WrapperMethod() { ");
            code.Append(_expression);
            code.Append("} } }");
            return code.ToString();
        }

        /// <summary>
        /// Parses the wrapped text and throws on any shape or capability mismatch; on success it
        /// returns without a value.
        /// </summary>
        public void Validate()
        {
            String code = CreateWrapperCode();
            var tree = Roslyn.Compilers.CSharp.SyntaxTree.ParseText(code);
            ValidateSyntaxTree(tree);  
        }

        void ValidateSyntaxTree(Roslyn.Compilers.CSharp.SyntaxTree tree)
        {
            // Nodes pass through this queue one nesting level at a time, and state records which
            // level is expected next.
            var queue = new QueueSyntax();
            var node = tree.GetRoot();

            int state = 1;
            bool done=false;
            
            // The walk starts from the compilation unit's top-level members, which for the wrapper
            // text is the namespace declaration.
            queue.Enqueue(node.Members);

            while(!done)
                {
                            var sn = queue.Dequeue();
                            // Running out of nodes before state 6 means the parsed tree lacks an
                            // expected level, so the walk cannot go on.
                            if (sn == null)
                                throw new Exception("No element found");
                    switch(state)
                            {
                                // Each state accepts exactly one node kind and enqueues that
                                // node's children; any other kind aborts validation.
                                case 1:
                                    if (sn is Roslyn.Compilers.CSharp.NamespaceDeclarationSyntax)
                                        queue.Enqueue((sn as Roslyn.Compilers.CSharp.NamespaceDeclarationSyntax).Members);
                                    else
                                        throw new Exception("No NamespaceDeclaration found");
                                        state = 2;
                                        break;
                                case 2:
                                    if (sn is Roslyn.Compilers.CSharp.ClassDeclarationSyntax)
                                        queue.Enqueue((sn as Roslyn.Compilers.CSharp.ClassDeclarationSyntax).Members);
                                    else
                                        throw new Exception("No ClassDeclaration found");
                                        state = 3;
                                        break;
                                case 3:
                                    if (sn is Roslyn.Compilers.CSharp.MethodDeclarationSyntax)
                                    {
                                        var mds = sn as Roslyn.Compilers.CSharp.MethodDeclarationSyntax;
                                        // A declaration without a body has nothing to walk into,
                                        // so it is rejected instead of being enqueued as null.
                                        if (mds.Body == null)
                                            throw new FormatException("No Body found");
                                        queue.Enqueue(mds.Body);
                                        state = 4;
                                    }
                                    else
                                        throw new Exception("No MethodDeclaration found");
                                    break;
                                case 4:
                                    if (sn is Roslyn.Compilers.CSharp.BlockSyntax)
                                    {
                                        var mds = sn as Roslyn.Compilers.CSharp.BlockSyntax;
                                        if (mds.Statements==null)
                                            throw new FormatException("No Statements found");
                                        queue.Enqueue(mds.Statements);
                                        state = 5;
                                    }
                                    else
                                        throw new Exception("No Block found");
                                    break;
                                // The input must parse as an expression statement; a declaration
                                // or any other statement kind stops here.
                                case 5:
                                    if (sn is Roslyn.Compilers.CSharp.ExpressionStatementSyntax)
                                    {
                                        var es = sn as Roslyn.Compilers.CSharp.ExpressionStatementSyntax;
                                        var ex = es.Expression;
                                        queue.Enqueue(ex);
                                        state=6;
                                    }
                                    else
                                        throw new Exception("No ExpressionStatement found");
                                    break;
                                case 6:
                                    // Requiring the node's text to equal the whole trimmed input
                                    // rejects input whose text is not entirely covered by this one
                                    // expression.
                                    if (sn.ToString() != _expression.Trim())
                                        throw new Exception("Expression is not a single expression");
                                    // Hands the expression to the capability checks, starting at
                                    // the Input stage.
                                    Validate(sn, SQEC.Input);
                                    done = true;
                                    break;
                    }
                }
            }

        /// <summary>
        /// Checks one node against the types registered for the stage and recurses. Input descends
        /// into the lambda body, Expression splits it into two operands, and the operand stages end
        /// the recursion. For example, "x =&gt; x &gt; 5" goes through
        /// SimpleLambdaExpressionSyntax, then BinaryExpressionSyntax, then IdentifierNameSyntax for
        /// x and LiteralExpressionSyntax for 5, and each of these types must have been passed to
        /// Support.
        /// </summary>
        private void Validate(Roslyn.Compilers.CSharp.SyntaxNode n, SQEC capability)
        {
            Type t;
            switch (capability)
            {
                case SQEC.Input:
                    t = n.GetType();
                    // The type match is exact, so registering a base class does not admit derived
                    // node types.
                    if (!_capabilities.ContainsKey(SQEC.Input))
                        throw new Exception("Input Capability undefined");
                    if (!_capabilities[SQEC.Input].Contains(t))
                        throw new Exception("Unknown Input Capability");
                    // Registering another Input type only helps if GetExpression can extract its
                    // body; any node that is not a simple lambda ends in "Unsupported expression".
                    var exp = GetExpression(n);
                    if (exp == null)
                        throw new Exception("Unsupported expression");
                    Validate(exp, SQEC.Expression);
                    break;
                case SQEC.Expression:
                    t = n.GetType();
                    if (!_capabilities.ContainsKey(SQEC.Expression))
                        throw new Exception("Expression Capability undefined");
                    if (!_capabilities[SQEC.Expression].Contains(t))
                        throw new Exception("Unknown Expression Capability");
                    var members = GetMembers(n);
                    if (members == null)
                        throw new Exception("Unsupported expression");
                    // GetMembers returns an empty list for non-binary nodes, so those fall through
                    // to the binary-only exception below.
                    if (members.Count() == 2)
                    {
                        // Left and right operands are checked against separate type lists; for
                        // example, a literal may be allowed on the right but not on the left.
                        Validate(members[0], SQEC.LeftMember);
                        Validate(members[1], SQEC.RightMember);
                        break;
                    }
                    throw new Exception("Only binary expression are supported");
                // The operand stages check only the node's own type; nothing nested inside an
                // operand is inspected.
                case SQEC.LeftMember:
                    t = n.GetType();
                    if (!_capabilities.ContainsKey(SQEC.LeftMember))
                        throw new Exception("LeftMember Capability undefined");
                    if (!_capabilities[SQEC.LeftMember].Contains(t))
                        throw new Exception("Unknown LeftMember Capability");
                    break;
                case SQEC.RightMember:
                    t = n.GetType();
                    if (!_capabilities.ContainsKey(SQEC.RightMember))
                        throw new Exception("RightMember Capability undefined");
                    if (!_capabilities[SQEC.RightMember].Contains(t))
                        throw new Exception("Unknown RightMember Capability");
                    break;
            }
        }

        /// <summary>
        /// Returns the left and right operands of a binary expression in that order, or an empty
        /// list for any other node.
        /// </summary>
        List<Roslyn.Compilers.CSharp.SyntaxNode> GetMembers(Roslyn.Compilers.CSharp.SyntaxNode n)
        {
            var members = new List<Roslyn.Compilers.CSharp.SyntaxNode>();
            if (n is Roslyn.Compilers.CSharp.BinaryExpressionSyntax)
            {
                var bn = n as Roslyn.Compilers.CSharp.BinaryExpressionSyntax;
                members.Add(bn.Left);
                members.Add(bn.Right);
            }
            return members;
        }

        /// <summary>
        /// Returns the body of a single-parameter lambda written without parentheses, or null for
        /// any other node kind.
        /// </summary>
        Roslyn.Compilers.CSharp.SyntaxNode GetExpression(Roslyn.Compilers.CSharp.SyntaxNode n)
        {
            if (n is Roslyn.Compilers.CSharp.SimpleLambdaExpressionSyntax)
                return (n as Roslyn.Compilers.CSharp.SimpleLambdaExpressionSyntax).Body;
            return null;
        }

        /// <summary>
        /// Runs the validated lambda over the provider's integers through a Roslyn script; the cast
        /// throws InvalidCastException when the provider is not an ISQueryProvider&lt;int&gt;.
        /// </summary>
        internal IEnumerable<int> GetIntegers(ISQueryBaseProvider provider)
        {
            var ip = (ISQueryProvider<int>)provider;
            // Validation runs before the expression text is pasted into generated code, so only
            // shapes that passed the capability checks reach the script engine.
            Validate();

            StringBuilder code = new StringBuilder();
            code.Append("public class Executor");
            code.Append("{");
            code.Append("  public System.Collections.Generic.IEnumerable<int> Where(System.Collections.Generic.IEnumerable<int> list)");
            code.Append("  {");
            // The expression becomes the Where predicate, and ToList forces evaluation inside the
            // script, so a List<int> comes back.
            code.Append("     return list.Where(" + _expression + ").ToList();");
            code.Append("  }");
            code.Append("}");
            String ecode = code.ToString();

            var host = new Roslyn.Scripting.CSharp.ScriptEngine();
            // The provider becomes the host object, typed by its interface, which is what lets the
            // script call SqueryGetIEnumerable() unqualified.
            var session = host.CreateSession(ip, typeof(ISQueryProvider<int>));
            session.AddReference("System");
            session.AddReference("System.Core");
            session.AddReference("System.Data");
            session.AddReference("System.Data.Linq");
            // Referencing the provider's own assembly lets the script resolve the host object's
            // type.
            session.AddReference(ip.GetType().Assembly.Location);
            session.ImportNamespace("System.Collections.Generic");
            // The using directives must run before the Executor source, because its Where and
            // ToList calls rely on System.Linq extension methods.
            session.Execute("using System.Collections.Generic;");
            session.Execute("using System.Linq;");
            session.Execute(ecode);
            session.Execute("var executor = new Executor();");
            // The cast to IList<int> holds because the generated Where returns the List<int>
            // produced by ToList.
            IList<int> result = (IList<int>)session.Execute("executor.Where(SqueryGetIEnumerable());");
            return result;
        }

        /// <summary>
        /// Generic form of GetIntegers: it takes the element type from the provider's
        /// ISQueryProvider&lt;&gt; interface, requires it to match T, then runs the same script
        /// with that type spliced into the source by full name.
        /// </summary>
        public IEnumerable<T> Get<T>(ISQueryBaseProvider provider)
        {
            Type t = null;
            var interfaces = provider.GetType().GetInterfaces();
            // If the provider implements ISQueryProvider<> for several types, the last one
            // returned by GetInterfaces wins, because t is overwritten on each match.
            foreach (var i in interfaces)
            {
                if (i.IsGenericType)
                    if (i.GetGenericTypeDefinition() == typeof(ISQueryProvider<>))
                    {
                        t = i.GetGenericArguments()[0];
                    }
            }

            if (t==null)
                throw new Exception("Generic type not found");
            // Comparing full names means a provider of int called as Get<long> throws here,
            // instead of failing later in the cast or the script.
            if (t.FullName != typeof(T).FullName)
                throw new Exception("Mismatched type between method and interface");

            var ip = (ISQueryProvider<T>)provider;
            Validate();

            StringBuilder code = new StringBuilder();
            code.Append("public class Executor");
            code.Append("{");
            // The element type appears in the generated source by its FullName, for example
            // System.Int32 for int.
            code.Append("  public System.Collections.Generic.IEnumerable<" + t.FullName + "> Where(System.Collections.Generic.IEnumerable<" + t.FullName + "> list)");
            code.Append("  {");
            code.Append("     return list.Where(" + _expression + ").ToList();");
            code.Append("  }");
            code.Append("}");
            String ecode = code.ToString();

            var host = new Roslyn.Scripting.CSharp.ScriptEngine();
            var session = host.CreateSession(ip, typeof(ISQueryProvider<T>));
            session.AddReference("System");
            session.AddReference("System.Core");
            session.AddReference("System.Data");
            session.AddReference("System.Data.Linq");
            session.AddReference(ip.GetType().Assembly.Location);
            session.ImportNamespace("System.Collections.Generic");
            session.Execute("using System.Collections.Generic;");
            session.Execute("using System.Linq;");
            session.Execute(ecode);
            session.Execute("var executor = new Executor();");
            // Get returns the list that ToList built inside the script, viewed as IEnumerable<T>.
            IEnumerable<T> result = (IEnumerable<T>)session.Execute("executor.Where(SqueryGetIEnumerable());");
            return result;
        }

        /// <summary>
        /// Wraps Get's result in SQueryResponse of the provider's element type, created by
        /// reflection with that result as the constructor argument.
        /// </summary>
        public SQueryResponse<T> GenericGet<T>(ISQueryBaseProvider provider)
        {
            Type[] types = null;
            var interfaces = provider.GetType().GetInterfaces();
            foreach (var i in interfaces)
            {
                if (i.IsGenericType)
                    if (i.GetGenericTypeDefinition() == typeof(ISQueryProvider<>))
                    {
                        types = i.GetGenericArguments();
                    }
            }

            // The response type comes from the interface's type arguments, not from T; Get,
            // evaluated as the constructor argument on the next line, throws before the instance
            // is created if the two differ.
            var tr = typeof(SQueryResponse<>).MakeGenericType(types);
            var response = Activator.CreateInstance(tr, Get<T>(provider));

            return (SQueryResponse<T>)response;
        }

        /// <summary>
        /// Registers one allowed node type for a stage, creating the stage's list on first use, and
        /// returns this so calls can be chained; registering the same type twice only adds a
        /// duplicate entry.
        /// </summary>
        public SQuery Support(Type type, SQEC capability)
        {
            if (!_capabilities.ContainsKey(capability))
                _capabilities[capability] = new List<Type>();
            _capabilities[capability].Add(type);

            return this;
        }
    }
}
