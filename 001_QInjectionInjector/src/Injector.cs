/*
 * Lets callers declare, through fluent calls or instructor objects, which Roslyn syntax node types
 * may occupy which position in a lambda and which operator, name, arity or reference rules apply,
 * and then checks a lambda filter against those declarations and runs it. Configuration calls move
 * a cursor, which is either a current node or a current element, and record into a BranchSet of
 * allowed node types per branch and a RulesSet of restrictions. Teach runs a batch of such calls
 * between Begin and End. WhereOn<T> embeds the lambda in generated Executor source, extracts it
 * back out of the parse tree, walks it with TreeValidator, and only then compiles and runs it in a
 * scripting session hosted by the provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;

using System.IO;
using System.Collections;
using System.Diagnostics;

using Roslyn.Compilers;
using Roslyn.Compilers.CSharp;
using Roslyn.Scripting;
using Roslyn.Scripting.CSharp;

using QInjection.Injector.Contracts;

#pragma warning disable 162, 219
namespace QInjection.Injector
{
	/// <summary>
	/// Positions a syntax node can fill under its parent; they are the keys of the BranchSet, and
	/// TreeValidator passes one down with each child it visits.
	/// </summary>
	public enum Branch
	{
		Input=0,
        Expression,
        LeftMember,
        RightMember,
        Body,
        Parameter,
        Argument,
        Condition,
        WhenFalse,
        WhenTrue
    }

    /// <summary>
    /// Node kinds that can be configured one at a time; NodeToTypeMap turns each into the Roslyn
    /// syntax type that TreeValidator compares with node.GetType().
    /// </summary>
    public enum Node
    {
    /*0*/ SimpleLambdaExpression,
    /*1*/ Parameter,
    /*2*/ BinaryExpression,
    /*3*/ PostfixUnaryExpression,
    /*4*/ PrefixUnaryExpression,
    /*5*/ ConditionalExpression,
    /*6*/ ParenthesizedExpression,
    /*7*/ InvocationExpression,
    /*8*/ Argument,
    /*9*/ MemberAccessExpression,
    /*10*/IdentifierName,
    /*11*/LiteralExpression
    }

    /// <summary>
    /// Coarser groupings accepted by Accept; ElementsMap expands each into ElementMapping pairs of
    /// a Node and the Branch it is registered under.
    /// </summary>
    public enum Element
    {
    /*0*/ LambdaExpression,
    /*1*/ BinaryExpression,
    /*2*/ UnaryExpression,
    /*3*/ ConditionalExpression,
    /*4*/ ParenthesizedExpression,
    /*5*/ InvocationExpression,
    /*6*/ MemberAccessExpression,
    /*7*/ IdentifierName,
    /*8*/ LiteralExpression
	}                     

    /// <summary>
    /// Used as a key into OperatorCategoryMap, which WithOperators(OperatorCategory) expands into
    /// individual Operator values.
    /// </summary>
    public enum OperatorCategory
    {
	/*0*/ None,
	/*1*/ Mathematical,
	/*2*/ Logical,
	/*3*/ Bitwise,
	/*4*/ Comparison,
	/*5*/ Shifting,
    /*6*/ Unary,
	}

    public enum Operator
    {
	/*0*/ None,
    //Comparison
    /*1*/ Equals,
    /*2*/ PlusPlus,
    /*3*/ MinusMinus,
    /*4*/ NotEquals,
    /*5*/ GreaterThan,
    /*6*/ GreaterThanEquals,
    /*7*/ LessThan,
    /*8*/ LessThanEquals,
    //Logical
    /*9*/ LogicalNot,
    /*10*/LogicalAnd,
    /*11*/LogicalOr,
    //Mathematical
    /*12*/Plus,
    /*13*/Minus,
    /*14*/Product,
    /*15*/Division,
    /*16*/Remainder,
    //Bitwise
    /*17*/BitwiseAnd,
    /*18*/BitwiseOr,
    /*19*/BitwiseXor,
    /*20*/BitwiseComplement,
    //Shift
    /*21*/ShiftRight,
    /*22*/ShiftLeft,
	}

    /// <summary>
    /// Values passed to RefuseReference; per the comments, Ref and Out mark arguments passed with
    /// those keywords.
    /// </summary>
    public enum Reference
    {
    //The Node is the Output value expression (returned from the lambda)
    /*0*/ Outupt,
    /*1*/ Reference,
    //The argument is passed with the ref or the out keyword
    /*2*/ Ref,
    /*3*/ Out
	}

    public partial class QInjector
	{
		
        /// <summary>
        /// Shared singleton read during Initialize only to obtain the default instructor for the
        /// ElementsMap.
        /// </summary>
        private Configuration _configuration;
        /// <summary>
        /// Coding between Begin and End, None otherwise; both Validate overloads throw unless it is
        /// None.
        /// </summary>
        private Phase _phase;
        /// <summary>
        /// Lambda source text; it is spliced verbatim into the generated wrapper and Executor code.
        /// </summary>
        private string _expression;
        /// <summary>
        /// Together with the next two fields this forms the fluent cursor: either a node (with its
        /// Roslyn type) or an element is current, never both, because Support, SetNode and
        /// SetElement clear the other side.
        /// </summary>
        private Node? _currentnode;
        private Type _currentnodetype;
        private Element? _currentelement;
        private NodeToTypeMap _nodetotypeMap;
        private OperatorCategoryMap _operatorcategoryMap;
        private ElementsMap _elementsMap;
        /// <summary>
        /// Restrictions keyed by node and syntax type, filled by the Internal* methods and checked
        /// by TreeValidator.
        /// </summary>
        private RulesSet _ruleset;
        /// <summary>
        /// Allowed syntax types per Branch, filled by As; Validate and TreeValidator both fail when
        /// the branch being checked is absent.
        /// </summary>
        private BranchSet _branchset;
        private TreeValidator _validator;
        private Boolean UsingAccept
        {
            get{return _currentelement.HasValue;}
        }

        #region Instructors
        private INodesInstructor _UnaryInstructor = new Instructors.UnaryInstructor();
        private INodesInstructor _BinaryInstructor = new Instructors.BinaryInstructor();
        #endregion

		/// <summary>
		/// Rejects a null or empty expression at once; the parameterless constructor leaves
		/// _expression null until Validate(string) sets it.
		/// </summary>
		public QInjector(string expression)
		{
			if(String.IsNullOrEmpty(expression))
				throw new Exception("Expression is null or empty");

            _expression = expression;

			Initialize();
		}

        public QInjector()
        {
			Initialize();
		}

        /// <summary>
        /// Resets the cursor and phase and creates empty rule and branch sets, so each QInjector
        /// starts with nothing allowed until it is taught.
        /// </summary>
        private void Initialize()
        {
            _configuration = Configuration.Instance;
            _nodetotypeMap = NodeToTypeMap.Instance;
            _operatorcategoryMap = OperatorCategoryMap.Instance;
            _elementsMap = new ElementsMap(_configuration.GetDefaultInstructor());
            _phase = Phase.None;
            _currentnode = null;
            _currentnodetype = null;
            _currentelement = null;
            _ruleset = new RulesSet();
            _branchset = new BranchSet();
            _validator = new TreeValidator();
        }

        public INodesInstructor BinaryInstructor
        {
            get
            {
                return _BinaryInstructor;
            }
        }

        public INodesInstructor UnaryInstructor
        {
            get
            {
                return _UnaryInstructor;
            }
        }

        /// <summary>
        /// Places the expression inside a static method body of a wrapper class so ParseText reads
        /// it in a method-body context instead of as a top-level compilation unit.
        /// </summary>
        private string CreateWrapperCode()
        {
            var bc = new StringBuilder();

            bc.Append("namespace WrapperNameSpace { class WrapperClass { static void WrapperMethod() { ");
            bc.Append(_expression);
            bc.Append("} } }");
            
            return bc.ToString();
        }

        /// <summary>
        /// Selecting an element clears the node cursor so later restriction calls take the
        /// UsingAccept path.
        /// </summary>
        private void SetElement(Element element)
        {
            _currentelement = element;
            _currentnode = null;
            _currentnodetype = null;
        }

        /// <summary>
        /// Nullable overload so AsBranch can restore the element it saved, including a null one.
        /// </summary>
        private void SetElement(Element? element)
        {
            _currentelement = element;
            _currentnode = null;
            _currentnodetype = null;
        }

        /// <summary>
        /// Looks up the syntax type through NodeToTypeMap, so a Node with no mapping fails here
        /// rather than later in As.
        /// </summary>
        private void SetNode(Node node)
        {
            _currentelement = null;
            _currentnode = node;
            _currentnodetype = _nodetotypeMap[node];
        }

        /// <summary>
        /// Validates the expression given to the constructor; refuses to run while a Begin/End
        /// teaching phase is open.
        /// </summary>
        public void Validate()
        {
            if(_phase != Phase.None)
                throw new Exception("Mismatched phase");

            if(String.IsNullOrEmpty(_expression))
                throw new Exception("Expression is Empty or Null");

            Validate(_expression);
        }

        /// <summary>
        /// Checks the preconditions in order (phase, expression, any branches, an Input branch)
        /// before overwriting _expression, so a failed call leaves the stored expression unchanged.
        /// </summary>
        public void Validate(string expression)
        {
            if(_phase != Phase.None)
                throw new Exception("Mismatched phase");

            if(String.IsNullOrEmpty(expression))
                throw new Exception("Expression is Empty or Null");

            if(_branchset == null || _branchset.Count() == 0)
                throw new Exception("Branches have not been set");

            if(!_branchset.ContainsKey(Branch.Input))
                throw new Exception("No Input Branch set");

            _expression = expression;

            var wrapper = CreateWrapperCode();

            SyntaxTree tree = SyntaxTree.ParseText(wrapper);
            
            ValidateSyntaxTree(tree);
        }

        /// <summary>
        /// Resolves the element type from the provider's IQProvider&lt;&gt; interface, generates an
        /// Executor class whose Where applies the lambda and materialises the result with ToList,
        /// validates the lambda, and then compiles and runs the class in a Roslyn script session
        /// whose host object is the provider.
        /// </summary>
        public IEnumerable<T> WhereOn<T>(IQBaseProvider provider)
        {
            Type type = null;
            Type[] interfaces = provider.GetType().GetInterfaces();

            //Search for: IQProvider Implementation and get the generic param.
            foreach (Type inter in interfaces)
            {
                // If the provider implements IQProvider<> more than once, the loop keeps
                // overwriting type, so the last match found wins.
                if(inter.IsGenericType && inter.GetGenericTypeDefinition() == typeof(IQProvider<>))
                {
                    type = inter.GetGenericArguments()[0];
                }
            }
            
            //If Generic type not found, throw exception
            if(type == null)
                throw new Exception("Generic type not found");

            //If generic type not equals method type, throw exception
            if(type.FullName != typeof(T).FullName)
                throw new Exception("Mismatched type between method and interface");

            //Get the Context, with generic definition validating the cast
            IQProvider<T> _provider = (IQProvider<T>)provider;

            //Store the context type name (for IEnumerable ST signature
            string stname = type.FullName;

            //Check if type is Entity
            Type[] basetypes = type.GetInterfaces();
            // When the type is generic and implements non-generic IEnumerable, its reflection
            // FullName (such as "System.Collections.Generic.List`1[[...]]") is not valid C#
            // source, so it is rewritten for the generated signature.
            foreach (Type t in basetypes)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    Type entity = t.GetGenericArguments()[0];
                }
                else if (t == typeof(IEnumerable) && type.IsGenericType)
                {
                    Type[] arguments = type.GetGenericArguments();
                    // Only a single generic argument can be rewritten into the "<...>" form below.
                    if (arguments.Count() > 1)
                        throw new Exception("IEnumerable with more than an generic arguments");
                        
                    // Cuts the name at the backtick and appends the argument: List`1[[Ns.Person,
                    // ...]] becomes System.Collections.Generic.List<Ns.Person>.
                    stname = (type.FullName.Remove(type.FullName.IndexOf('`')) + "<" + arguments[0].FullName + ">");
                }
            }

            //Create the executor code
            var bc = new StringBuilder();
            // The generated method returns list.Where(expression).ToList(), which GetWhereLambda
            // depends on to locate the lambda again.
            bc.Append("public class Executor");
            bc.Append("{");
            bc.Append("  public System.Collections.Generic.IEnumerable<" + stname + "> Where(System.Collections.Generic.IEnumerable<" + stname + "> list)");
            bc.Append("  {");
            bc.Append("     return list.Where(" + _expression + ").ToList();");
            bc.Append("  }");
            bc.Append("}");
            var code = bc.ToString();            

            //Check the synthax of this new expression,
            SyntaxTree tree = SyntaxTree.ParseText(code);
            // The Executor source parses as a compilation unit whose only member is the class,
            // which is the shape GetWhereLambda expects.
            CompilationUnitSyntax root = (CompilationUnitSyntax)tree.GetRoot();

            //Check the filter against the configured rules before it is compiled
            _validator.Run(_branchset, _ruleset, GetWhereLambda(root));
            
            //Create the expression on runtime and pass to him the Context (as type to work fine ifquerable)
            var scriptEngine = new ScriptEngine();
            // Passing the provider as host object lets the script call the provider's members by
            // name without a receiver, as the final Execute does with QueryInjectorGetIEnumerable.
            Session session = scriptEngine.CreateSession(_provider, typeof(IQProvider<T>));
            
            session.AddReference("System");
            session.AddReference("System.Core");
            session.AddReference("System.Data");
            session.AddReference("System.Data.Linq");
            // References the provider's own assembly so the generated code can name the provider's
            // types in stname.
            session.AddReference(_provider.GetType().Assembly.Location);

			session.ImportNamespace("System.Collections.Generic");
						
			// The using directives must run before the class code, because Where and ToList are
			// extension methods resolved through System.Linq.
			session.Execute("using System.Collections.Generic;");
			session.Execute("using System.Linq;");

			//Create the executor class
            session.Execute(code);
            
            //Create an executor instance
            session.Execute("var executor = new Executor();");

			//Execute the where clause
            var results = (IEnumerable<T>)session.Execute("executor.Where(QueryInjectorGetIEnumerable());");
            
            // The script result is cast straight to IEnumerable<T>; a result of another type makes
            // this cast throw.
            return results;
        }

        
        /// <summary>
        /// Follows one exact path (class, then method, then one return statement, then ToList(),
        /// then Where(...) with one argument) and returns null at the first mismatch, which is then
        /// reported as a failure.
        /// </summary>
        private SimpleLambdaExpressionSyntax GetWhereLambda(CompilationUnitSyntax root)
        {
            var cls = root.Members.Count == 1 ? root.Members[0] as ClassDeclarationSyntax : null;
            var method = cls != null && cls.Members.Count == 1 ? cls.Members[0] as MethodDeclarationSyntax : null;
            var ret = method != null && method.Body != null && method.Body.Statements.Count == 1 ? method.Body.Statements[0] as ReturnStatementSyntax : null;
            var toList = ret != null ? ret.Expression as InvocationExpressionSyntax : null;
            var access = toList != null && toList.ArgumentList.Arguments.Count == 0 ? toList.Expression as MemberAccessExpressionSyntax : null;
            var where = access != null ? access.Expression as InvocationExpressionSyntax : null;
            var lambda = where != null && where.ArgumentList.Arguments.Count == 1 ? where.ArgumentList.Arguments[0].Expression as SimpleLambdaExpressionSyntax : null;

            // The round-trip text check rejects expression text that parses into more than the
            // Where argument, such as text that closes the call and adds further statements.
            if (lambda == null || lambda.ToString() != _expression.Trim())
                throw new Exception("Expression is not a single lambda expression");

            return lambda;
        }

        /// <summary>
        /// The cursor is cleared before throwing, so a rejected element cannot leave an earlier
        /// node or element active for the next call.
        /// </summary>
        public QInjector Accept(Element element)
        {   
            if(!_elementsMap.ContainsKey(element))
            {
                _currentnode = null;
                _currentnodetype = null;
                _currentelement = null;
                throw new Exception("Element not supported on Accept");
            }

			SetElement(element);
			
            return this;
        }

        /// <summary>
        /// Support clears the element, so the element is saved first and restored afterwards; the
        /// restriction calls that follow in Teach then still apply to the whole element.
        /// </summary>
        public QInjector AsBranch()
		{
            Element? prev = _currentelement;

			if(!_currentelement.HasValue)
				throw new Exception("Any element has been set");
            
			foreach(ElementMapping em in _elementsMap[_currentelement.Value])
			{
                Support(em.Node).As(em.Branch);
            }

            SetElement(prev);

			return this;
		}

        /// <summary>
        /// Does not check the phase or an Input constraint; that check happens only in As.
        /// </summary>
        public QInjector Support(Node node)
        {
            _currentnodetype = _nodetotypeMap[node];
            _currentnode = node;
            _currentelement = null;
            
            return this;
        }

        public QInjector As(Branch branch)
        {   
            if (_currentnodetype == null)
                throw new Exception("Any node has been set");
            
			// Only a SimpleLambdaExpressionSyntax may be registered as Input, which is what lets
			// TreeValidator cast the Input node without a type check.
			if(branch == Branch.Input && _currentnodetype != typeof(SimpleLambdaExpressionSyntax))
				throw new Exception("This version supports only lambda expression as input");

			_branchset.Add(branch, _currentnodetype);

            return this;
        }

        
        /// <summary>
        /// Arity must be zero or more. On a single node only InvocationExpression is allowed; on an
        /// element the rule goes to every distinct node of the element with no node-kind check.
        /// </summary>
        public QInjector WithArity(int arity)
        {
            if(arity < 0)
                throw new Exception("Invalid arity");

            if(!UsingAccept)
            {
                if(_currentnode == null)
                    throw new Exception("Any node has been set");

			    if(_currentnode != Node.InvocationExpression)
				    throw new Exception("Feature not support on this Syntax Node's Type");

                InternalWithArity(_currentnode.Value, arity);
            }
            else
            {
                // Distinct keeps a node that appears under several branches of the element from
                // receiving the same rule twice.
                _elementsMap[_currentelement.Value]
							.Select(e => e.Node)
                            .Distinct().ToList().ForEach(x => InternalWithArity(x, arity));
            }

            return this;
        }

        /// <summary>
        /// Expands a category through OperatorCategoryMap and applies each operator in turn, so an
        /// unsupported cursor fails on the first operator.
        /// </summary>
        public QInjector WithOperators(OperatorCategory operatorcategory)
        {
            foreach(Operator _operator in _operatorcategoryMap[operatorcategory])
                WithOperator(_operator);	                

            return this;
        }

        public QInjector WithOperators(IEnumerable<Operator> operators)
        {
            foreach (Operator _operator in operators)
                WithOperator(_operator);	                

            return this;
        }

        /// <summary>
        /// On a single node only binary and prefix or postfix unary expressions accept operator
        /// rules.
        /// </summary>
        public QInjector WithOperator(Operator _operator)
        {
            if(!UsingAccept)
            {
                if (_currentnode == null)
                    throw new Exception("Any node has been set");

                if (_currentnode != Node.BinaryExpression && 
                    _currentnode != Node.PostfixUnaryExpression &&
                    _currentnode != Node.PrefixUnaryExpression)
                    throw new Exception("Feature not supported on this Syntax Node's Type");
                
                InternalWithOperator(_currentnode.Value, _operator);
            }
            else
            {
                _elementsMap[_currentelement.Value]
                    .Select(e => e.Node)
                    .Distinct().ToList().ForEach(x => InternalWithOperator(x, _operator));
            }

            return this;
        }

        /// <summary>
        /// Applies each name in order; an empty name stops the loop with an exception after the
        /// earlier names were added.
        /// </summary>
        public QInjector WithName(IEnumerable<string> names)
        {
            foreach (string name in names)
                WithName(name);
                    
            return this;
        }

        /// <summary>
        /// Names apply only to InvocationExpression or MemberAccessExpression nodes when no element
        /// is current.
        /// </summary>
        public QInjector WithName(string name)
        {
            if(string.IsNullOrEmpty(name))
                throw new Exception("Invalid name");

            if(!UsingAccept)
            {
                if (_currentnode == null)
                    throw new Exception("Any node has been set");

                if(_currentnode != Node.InvocationExpression && _currentnode != Node.MemberAccessExpression)
                    throw new Exception("Feature not supported on this Syntax Node's Type");

                InternalWithName(_currentnode.Value, name);
            }
            else
            {
                _elementsMap[_currentelement.Value]
                    .Select(e => e.Node)
                    .Distinct().ToList().ForEach(x => InternalWithName(x, name));
            }

            return this;
        }

        public QInjector WithNameRegex(IEnumerable<string> regexs)
        {
            foreach (string regex in regexs)
                WithNameRegex(regex);
                    
            return this;
        }

        /// <summary>
        /// Same node-kind constraint as WithName; the pattern is compiled in InternalWithNameRegex.
        /// </summary>
        public QInjector WithNameRegex(string regex)
        {
            if(string.IsNullOrEmpty(regex))
                throw new Exception("Invalid regex");

            if(!UsingAccept)
            {
                if (_currentnode == null)
                    throw new Exception("Any node has been set");

                if(_currentnode != Node.InvocationExpression && _currentnode != Node.MemberAccessExpression)
                    throw new Exception("Feature not supported on this Syntax Node's Type");

                InternalWithNameRegex(_currentnode.Value, regex);
            }
            else
            {
                _elementsMap[_currentelement.Value]
                    .Select(e => e.Node)
                    .Distinct().ToList().ForEach(x => InternalWithNameRegex(x, regex));
            }

            return this;
        }

        public QInjector RefuseReference(IEnumerable<Reference> references)
        {
            foreach (Reference reference in references)
                RefuseReference(reference);
                    
            return this;
        }

        /// <summary>
        /// With no element current, only Argument nodes accept a refused reference kind.
        /// </summary>
        public QInjector RefuseReference(Reference reference)
        {
            if(!UsingAccept)
            {
                if (_currentnode == null)
                    throw new Exception("Any node has been set");

                if(_currentnode != Node.Argument)
                    throw new Exception("Feature not supported on this Syntax Node's Type");

                InternalRefuseReference(_currentnode.Value, reference);
            }
            else
            {
                _elementsMap[_currentelement.Value]
                    .Select(e => e.Node)
                    .Distinct().ToList().ForEach(x => InternalRefuseReference(x, reference));
            }

            return this;
        }

        /// <summary>
        /// Each Internal* method stores one RuleData tagged with its Restriction kind under both
        /// the Node and its mapped syntax type.
        /// </summary>
        private QInjector InternalWithArity(Node node, int arity)
        {
            var data = new RuleData(Restriction.Arity);
            data.Set(arity);
            _ruleset.Add(node, _nodetotypeMap[node], data);

            return this;
        }

        public QInjector InternalWithOperator(Node node, Operator _operator)
        {
            var data = new RuleData(Restriction.Operator);
            data.Set(_operator);
            _ruleset.Add(node, _nodetotypeMap[node], data);

            return this;
        }

        public QInjector InternalWithName(Node node, string name)
        {
            var data = new RuleData(Restriction.Name);
            data.Set(name);
            _ruleset.Add(node, _nodetotypeMap[node], data);

            return this;
        }

        public QInjector InternalWithNameRegex(Node node, string regex)
        {
            // The Regex is built at configuration time, so an invalid pattern throws
            // ArgumentException here rather than during validation.
            var r = new Regex(regex);
            var data = new RuleData(Restriction.NameRegex);
            data.Set(r);
            _ruleset.Add(node, _nodetotypeMap[node], data);

            return this;
        }

        public QInjector InternalRefuseReference(Node node, Reference reference)
        {
            var data = new RuleData(Restriction.Reference);
            data.Set(reference);
            _ruleset.Add(node, _nodetotypeMap[node], data);

            return this;
        }
        

        /// <summary>
        /// Every teaching phase registers the lambda as Input and its parameter under Parameter, so
        /// a taught injector always holds the Input branch that Validate requires.
        /// </summary>
        public void Begin()
        {
            _phase = Phase.Coding;
            Support(Node.SimpleLambdaExpression).As(Branch.Input);
            Support(Node.Parameter).As(Branch.Parameter);
        }

        public void End()
        {
            _phase = Phase.None;
        }
                
		public void Teach(IEnumerable<IElementsInstructor> instructors)
		{
			foreach(var instructor in instructors)
			    Teach(instructor);
		}

        public void Teach(IEnumerable<INodesInstructor> instructors)
		{
            foreach (var instructor in instructors)
			    Teach(instructor);
        }

		/// <summary>
		/// Each element is accepted and expanded into branches before its restrictions are added,
		/// so the restrictions fan out to all of that element's nodes; a null element or
		/// restriction list counts as empty.
		/// </summary>
		public void Teach(IElementsInstructor instructor)
		{
            var elements = instructor.Elements ?? new List<Element>();
			
			this.Begin();

			try
			{
                foreach (var el in elements)
				{	
					Accept(el);
					AsBranch();

                    var restrictions = instructor.Restrictions(el) ?? new List<Tuple<Restriction, object>>();
                    foreach(var restriction in restrictions)
                    {
						AddRestriction(restriction);
                    }
                    
                }
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// The finally block resets the phase even when a call throws, so Validate stays
				// usable after a failed teaching run.
				this.End();
			}
		}

        /// <summary>
        /// Support keeps the node current across the inner loops, so every branch and restriction
        /// in this iteration attaches to that node.
        /// </summary>
        public void Teach(INodesInstructor instructor)
		{
            var nodes = instructor.Nodes ?? new List<Node>();
			
			this.Begin();

			try
			{
                foreach (var node in nodes)
                {
                    Support(node);

                    var branches = instructor.Branches(node) ?? new List<Branch>();
                    foreach(var branch in branches)
                    {
						As(branch);
                    }

                    var restrictions = instructor.Restrictions(node) ?? new List<Tuple<Restriction, object>>();
                    foreach(var restriction in restrictions)
                    {
						AddRestriction(restriction);
                    }
                    
                }
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				this.End();
			}
		}

		/// <summary>
		/// Elements are processed before nodes, so a node-level restriction adds to rules already
		/// registered through an element.
		/// </summary>
		public void Teach(IInstructor instructor)
		{
			var elements = instructor.Elements ?? new List<Element>();
            var nodes = instructor.Nodes ?? new List<Node>();
			
			this.Begin();

			try
			{
                foreach (var el in elements)
				{	
					Accept(el);
					AsBranch();

                    var restrictions = instructor.Restrictions(el) ?? new List<Tuple<Restriction, object>>();
                    foreach(var restriction in restrictions)
                    {
						AddRestriction(restriction);
                    }
                    
                }

                foreach (var node in nodes)
                {
                    Support(node);

                    var branches = instructor.Branches(node) ?? new List<Branch>();
                    foreach(var branch in branches)
                    {
						As(branch);
                    }

                    var restrictions = instructor.Restrictions(node) ?? new List<Tuple<Restriction, object>>();
                    foreach(var restriction in restrictions)
                    {
						AddRestriction(restriction);
                    }
                    
                }
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				this.End();
			}
		}

		/// <summary>
		/// Maps an instructor's tuple onto the fluent call for its kind. Item2 must match the cast
		/// (string for Name and NameRegex, int for Arity), or an InvalidCastException is thrown. A
		/// kind not listed is ignored.
		/// </summary>
		private void AddRestriction(Tuple<Restriction, object> restriction)
		{
            switch(restriction.Item1)
            {
                case Restriction.Operator:
                    WithOperator((Operator)restriction.Item2);
                    break;

                case Restriction.Name:
                    WithName((string)restriction.Item2);
                    break;

                case Restriction.NameRegex:
                    WithNameRegex((string)restriction.Item2);
                    break;

                case Restriction.Arity:
                    WithArity((int)restriction.Item2);
                    break;

                case Restriction.Reference:
                    RefuseReference((Reference)restriction.Item2);
                    break;
            }
		}

    }


    /// <summary>
    /// Tracks whether a Begin/End teaching block is open.
    /// </summary>
    enum Phase
    {
        None,
        Coding
    }

	/// <summary>
	/// Walks a lambda's syntax tree recursively and throws at the first node whose type is not
	/// registered for its branch or that breaks a rule.
	/// </summary>
	class TreeValidator
	{
		private BranchSet _branchset;
		private RulesSet  _rset;

		private StreamWriter _dumper;

		internal TreeValidator() {}

		/// <summary>
		/// Stores the sets for the recursive calls and starts at the lambda as Input with depth 1.
		/// </summary>
		internal void Run(BranchSet branchset, RulesSet rset, SyntaxNode node)
		{
			this._branchset = branchset;
			this._rset = rset;
            
			DumpStart();

			Validate(node, Branch.Input, 1);

			DumpClose();                     
		}

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to the Dump methods are dropped unless the DEBUG
        /// symbol is defined.
        /// </summary>
        [Conditional("DEBUG")]
		private void DumpStart()
		{
		}

        [Conditional("DEBUG")]
        private void Dump(Type ntype, Branch branch, int Depth)
		{
		}

        [Conditional("DEBUG")]
		private void DumpClose()
		{
		}

		/// <summary>
		/// Two separate messages tell a branch that was never taught apart from a node type missing
		/// from a taught branch.
		/// </summary>
		private void ValidateType(Type type, Branch branch)
		{            
            if(!_branchset.ContainsKey(branch))
                throw new Exception(String.Format("{0} Branch undefined", branch));

            if(!_branchset[branch].Contains(type))
				throw new Exception(String.Format("Node {0} is not recognized as {1} Branch", type.FullName, branch));
		}

		/// <summary>
		/// Each node is type-checked, then checked against the rules, then its children are visited
		/// with the branch they occupy. Depth increases by one per level and only reaches Dump.
		/// </summary>
		private void Validate(SyntaxNode node, Branch branch, int Depth)
		{
			if(branch == Branch.Input)
			{
				Type nodetype = node.GetType();

			    ValidateType(nodetype, Branch.Input);

				// The cast cannot fail once ValidateType passed, since As admits only
				// SimpleLambdaExpressionSyntax into the Input branch.
				SimpleLambdaExpressionSyntax subnode = (SimpleLambdaExpressionSyntax) node;
			    _rset.Validate(nodetype, subnode);

				Dump(nodetype, branch, Depth);

                // The body is checked before the parameter, so a body violation is reported first.
                Validate(subnode.Body, Branch.Body, Depth + 1);
			    Validate(subnode.Parameter, Branch.Parameter, Depth + 1);
            }
			else
			{
				Type nodetype = node.GetType();

			    ValidateType(nodetype, branch);
               
				_rset.Validate(nodetype, node);

				Dump(nodetype, branch, Depth);

				// Literals, identifiers and parameters are leaves. Any syntax type not named in
				// this chain throws, even when it is registered in a branch.
				if(nodetype == typeof(BinaryExpressionSyntax))
				{
					var subnode = (BinaryExpressionSyntax) node;
					Validate(subnode.Left, Branch.LeftMember, Depth + 1);
					Validate(subnode.Right, Branch.RightMember, Depth + 1);
				}
				else if(nodetype == typeof(LiteralExpressionSyntax))
				{
				}
                else if (nodetype == typeof(IdentifierNameSyntax))
                {
                }
                else if (nodetype == typeof(ParameterSyntax))
                {
                }
                else if (nodetype == typeof(MemberAccessExpressionSyntax))
                {                    
                    var subnode = (MemberAccessExpressionSyntax)node;
                    // Only the left-hand expression is visited; the accessed name is not walked as
                    // a child.
                    Validate(subnode.Expression, Branch.Expression, Depth + 1);
                }
                else if (nodetype == typeof(InvocationExpressionSyntax))
                {                    
                    var subnode = (InvocationExpressionSyntax)node;
                    
                    // Only the arguments are descended into; the invoked expression itself is not
                    // visited here.
                    foreach (var arg in subnode.ArgumentList.Arguments)
                    {
                        Validate(arg, Branch.Argument, Depth + 1);
                    }
                }
                else if (nodetype == typeof(ArgumentSyntax))
                {                    
                    var subnode = (ArgumentSyntax)node;
                    Validate(subnode.Expression, Branch.Expression, Depth + 1);
                }
                else if (nodetype == typeof(PrefixUnaryExpressionSyntax))
				{                    
                    var subnode = (PrefixUnaryExpressionSyntax)node;
                    Validate(subnode.Operand, Branch.Expression, Depth + 1);
                }
                else if (nodetype == typeof(PostfixUnaryExpressionSyntax))
				{                    
                    var subnode = (PostfixUnaryExpressionSyntax)node;
                    Validate(subnode.Operand, Branch.Expression, Depth + 1);
                }
                else if (nodetype == typeof(ConditionalExpressionSyntax))
                {                    
                    var subnode = (ConditionalExpressionSyntax)node;
                    // The order is condition, then false branch, then true branch, so a failure in
                    // the condition hides any problem in the two outcomes.
                    Validate(subnode.Condition, Branch.Condition, Depth + 1);
                    Validate(subnode.WhenFalse, Branch.WhenFalse, Depth + 1);
                    Validate(subnode.WhenTrue, Branch.WhenTrue, Depth + 1);                    
                }
                else if (nodetype == typeof(ParenthesizedExpressionSyntax))
				{                    
                    var subnode = (ParenthesizedExpressionSyntax)node;
                    // Parentheses are transparent to branch roles: the inner expression is checked
                    // under Expression.
                    Validate(subnode.Expression, Branch.Expression, Depth + 1);
                }
                else
                    throw new Exception(String.Format("Unexpected node type {0}", nodetype));
			}
		}			
	}	
}
#pragma warning restore 162, 219
