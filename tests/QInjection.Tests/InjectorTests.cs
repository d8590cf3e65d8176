/*
 * Exercises QInjector from outside: supported nodes and branches are set with Support/As,
 * Accept/AsBranch or instructors, rules are added, then Validate must accept some lambdas and
 * refuse others with specific messages. WhereOn is checked to filter provider data with the
 * validated lambda. Helper methods build common injectors, and Refused returns the message of
 * whatever exception Validate throws. Each test builds its own injectors, so no configuration is
 * shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QInjection.Injector;
using QInjection.Injector.Contracts;
using Xunit;

namespace QInjection.Tests
{
    public class InjectorTests
    {
        #region Helpers
        public class IntProvider : IQProvider<int>
        {
            public IEnumerable<int> QueryInjectorGetIEnumerable()
            {
                // Three of the five values equal 1, which is what "x => x == 1" keeps.
                return new List<int> { 1, 0, 1, 1, 0 };
            }
        }

        class StringProvider : IQProvider<string>
        {
            public IEnumerable<string> QueryInjectorGetIEnumerable()
            {
                return new List<string> { "a", "b", "a" };
            }
        }

        class ListProvider : IQProvider<List<int>>
        {
            public IEnumerable<List<int>> QueryInjectorGetIEnumerable()
            {
                // Two of the three lists have Count 1, so "x.Count == 1" keeps 2.
                return new List<List<int>> { new List<int> { 1 }, new List<int>(), new List<int> { 1 } };
            }
        }

        /// <summary>
        /// Serves as element instructor, node instructor or both, depending on which interface the
        /// test casts it to.
        /// </summary>
        class TestInstructor : IInstructor
        {
            internal List<Element> ElementList = new List<Element>();
            internal Dictionary<Node, Branch[]> NodeBranches = new Dictionary<Node, Branch[]>();
            internal List<Tuple<Restriction, object>> NodeRestrictions = new List<Tuple<Restriction, object>>();

            public IEnumerable<Element> Elements { get { return ElementList; } }
            /// <summary>
            /// Nodes are dictionary keys, so each node appears at most once.
            /// </summary>
            public IEnumerable<Node> Nodes { get { return NodeBranches.Keys; } }
            public IEnumerable<Branch> Branches(Node node) { return NodeBranches[node]; }
            public IEnumerable<Tuple<Restriction, object>> Restrictions(Element element) { return null; }
            /// <summary>
            /// Only PrefixUnaryExpression has restrictions; every other node and every element
            /// returns null.
            /// </summary>
            public IEnumerable<Tuple<Restriction, object>> Restrictions(Node node) { return node == Node.PrefixUnaryExpression ? NodeRestrictions : null; }
        }

        /// <summary>
        /// Accepts a lambda whose body is a binary expression with an identifier on the left and a
        /// literal on the right, such as "x =&gt; x == 1".
        /// </summary>
        static QInjector BinaryIdentifierLiteral()
        {
            return new QInjector()
                .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                .Support(Node.Parameter).As(Branch.Parameter)
                .Support(Node.BinaryExpression).As(Branch.Body)
                .Support(Node.IdentifierName).As(Branch.LeftMember)
                .Support(Node.LiteralExpression).As(Branch.RightMember);
        }

        /// <summary>
        /// The identifier is allowed only in the Expression branch; tests add a body node on top of
        /// this.
        /// </summary>
        static QInjector Lambda()
        {
            return new QInjector()
                .Support(Node.SimpleLambdaExpression).As(Branch.Input)
                .Support(Node.Parameter).As(Branch.Parameter)
                .Support(Node.IdentifierName).As(Branch.Expression);
        }

        static string Refused(QInjector injector, string expression)
        {
            // ThrowsAny also matches derived types, such as the FormatException thrown for a
            // method without a body.
            return Assert.ThrowsAny<Exception>(() => injector.Validate(expression)).Message;
        }
        #endregion

        #region Jobs
        [Fact]
        public void FluentRulesAcceptAndRefuse()
        {
            var injector = BinaryIdentifierLiteral();

            injector.Validate("x => x == 1");
            // "x % 2 == 1" parses as "(x % 2) == 1", so its left member is a binary expression,
            // which this injector allows only as Body.
            Assert.Contains("BinaryExpressionSyntax is not recognized as LeftMember Branch", Refused(injector, "x => x % 2 == 1"));
        }

        [Fact]
        public void AcceptAsBranchUsesTheDefaultMap()
        {
            var injector = new QInjector()
                .Accept(Element.LambdaExpression).AsBranch()
                .Accept(Element.BinaryExpression).AsBranch()
                .Accept(Element.IdentifierName).AsBranch()
                .Accept(Element.LiteralExpression).AsBranch();

            injector.Validate("x => x == 1");
            // The left side "(x == 1)" is a parenthesized expression, and ParenthesizedExpression
            // was never accepted.
            Assert.Contains("ParenthesizedExpressionSyntax is not recognized", Refused(injector, "x => (x == 1) == x"));
        }

        [Fact]
        public void TeachElementsNodesAndBothInstructors()
        {
            var elements = new TestInstructor();
            elements.ElementList.Add(Element.UnaryExpression);
            elements.ElementList.Add(Element.IdentifierName);
            var byElements = new QInjector();
            // The cast picks the element overload; "x => 1" is refused because LiteralExpression
            // is not among the taught elements.
            byElements.Teach((IElementsInstructor)elements);
            byElements.Validate("x => !x");
            Assert.Contains("not recognized as Body", Refused(byElements, "x => 1"));

            var nodes = new TestInstructor();
            nodes.NodeBranches[Node.PrefixUnaryExpression] = new[] { Branch.Body };
            nodes.NodeBranches[Node.IdentifierName] = new[] { Branch.Expression };
            nodes.NodeRestrictions.Add(new Tuple<Restriction, object>(Restriction.Operator, Operator.LogicalNot));
            var byNodes = new QInjector();
            // The cast picks the node overload, and the prefix node is limited to LogicalNot, so
            // "-x" is refused naming Minus.
            byNodes.Teach((INodesInstructor)nodes);
            byNodes.Validate("x => !x");
            Assert.Contains("Operator Minus not supported", Refused(byNodes, "x => -x"));

            nodes.ElementList.Add(Element.LiteralExpression);
            var byBoth = new QInjector();
            // Without a cast both lists are taught, so the added LiteralExpression element now
            // lets "x => 1" pass beside "x => !x".
            byBoth.Teach(nodes);
            byBoth.Validate("x => !x");
            byBoth.Validate("x => 1");
        }

        [Fact]
        public void TeachBinaryAndUnaryInstructors()
        {
            var binary = new QInjector();
            binary.Teach(binary.BinaryInstructor);
            binary.Validate("x => x + 1");
            Assert.Contains("PrefixUnaryExpressionSyntax is not recognized as Body", Refused(binary, "x => !x"));

            var unary = new QInjector();
            unary.Teach(unary.UnaryInstructor);
            unary.Validate("x => ~x");
            // "x++" is a postfix node with PlusPlus, which the unary instructor allows.
            unary.Validate("x => x++");
            Assert.Contains("BinaryExpressionSyntax is not recognized as Body", Refused(unary, "x => x + 1"));
        }

        [Fact]
        public void WithOperatorsTakesEachCategoryOnce()
        {
            // Allowing BinaryExpression as LeftMember lets "x + 1" stand left of "== 1";
            // Comparison supplies == and Mathematical supplies +.
            var injector = BinaryIdentifierLiteral()
                .Support(Node.BinaryExpression).As(Branch.LeftMember)
                .WithOperators(OperatorCategory.Comparison)
                .WithOperators(OperatorCategory.Mathematical);

            injector.Validate("x => x + 1 == 1");
            Assert.Contains("Operator BitwiseAnd not supported", Refused(injector, "x => x & 1"));
            // && belongs to Logical and & to Bitwise, and neither category was added.
            Assert.Contains("Operator LogicalAnd not supported", Refused(injector, "x => x == 1 && x"));
        }

        [Fact]
        public void WhereOnKeepsWhatTheLambdaKeeps()
        {
            var injected = BinaryIdentifierLiteral();
            injected.Validate("x => x == 1");

            // The filter is the lambda given to Validate, so IntProvider's 1, 0, 1, 1, 0 becomes
            // 1, 1, 1.
            Assert.Equal(new[] { 1, 1, 1 }, injected.WhereOn<int>(new IntProvider()).ToArray());

            var strings = BinaryIdentifierLiteral();
            strings.Validate("x => x == \"a\"");
            Assert.Equal(new[] { "a", "a" }, strings.WhereOn<string>(new StringProvider()).ToArray());

            // "x.Count" on the left needs MemberAccessExpression as LeftMember, and the x inside
            // it needs IdentifierName as Expression.
            var lists = BinaryIdentifierLiteral().Support(Node.MemberAccessExpression).As(Branch.LeftMember).Support(Node.IdentifierName).As(Branch.Expression);
            lists.Validate("x => x.Count == 1");
            Assert.Equal(2, lists.WhereOn<List<int>>(new ListProvider()).Count());
        }
        #endregion

        #region Rules
        [Fact]
        public void OperatorNotListedIsRefusedAndNamed()
        {
            // Support without As only targets the node for the rule that follows; here the binary
            // node allows Equals alone.
            var injector = BinaryIdentifierLiteral().Support(Node.BinaryExpression).WithOperator(Operator.Equals);

            injector.Validate("x => x == 1");
            Assert.Equal("Operator NotEquals not supported for node Roslyn.Compilers.CSharp.BinaryExpressionSyntax", Refused(injector, "x => x != 1"));
        }

        [Fact]
        public void NameAndNameRegexOnMemberAccessAndInvocation()
        {
            var member = Lambda().Support(Node.MemberAccessExpression).As(Branch.Body).WithName("item").WithNameRegex("^it");
            member.Validate("x => x.item");
            Assert.Contains("Name other not supported", Refused(member, "x => x.other"));

            var regex = Lambda().Support(Node.MemberAccessExpression).As(Branch.Body).WithNameRegex("^it");
            // With only the regex rule, "other" fails "^it" and the message names the regex check.
            Assert.Contains("Regulare Expression Error: Name other", Refused(regex, "x => x.other"));

            var call = Lambda().Support(Node.InvocationExpression).As(Branch.Body).WithName("Check").WithNameRegex("^C");
            call.Validate("x => x.Check()");
            Assert.Contains("Name Do not supported", Refused(call, "x => x.Do()"));
            // "Check()" has no receiver, so it is not a member access and is refused before any
            // name is checked.
            Assert.Contains("Only MemberAccessExpressionSyntax", Refused(call, "x => Check()"));
        }

        [Fact]
        public void ArityIsChecked()
        {
            // WithArity(2) requires exactly two arguments, so one argument gives "read 1 but
            // expected 2".
            var injector = Lambda()
                .Support(Node.InvocationExpression).As(Branch.Body).WithArity(2)
                .Support(Node.Argument).As(Branch.Argument);

            injector.Validate("x => x.Check(x, x)");
            Assert.Contains("Arity error on node Roslyn.Compilers.CSharp.InvocationExpressionSyntax (read 1 but expected 2)", Refused(injector, "x => x.Check(x)"));
        }

        [Fact]
        public void RefOrOutArgumentRefusedUnlessListed()
        {
            // With Reference.Out given, an out argument passes and a ref argument is refused with
            // "Token Ref not supported".
            var injector = Lambda()
                .Support(Node.InvocationExpression).As(Branch.Body)
                .Support(Node.Argument).As(Branch.Argument).RefuseReference(Reference.Out);

            injector.Validate("x => x.Check(x, out x)");
            Assert.Contains("Token Ref not supported", Refused(injector, "x => x.Check(ref x)"));
        }

        [Fact]
        public void RuleOnANodeThatDoesNotTakeItThrowsWhileConfiguring()
        {
            // Rules a node cannot take throw while configuring, not at Validate; the last call
            // puts an identifier in the Input branch.
            Assert.Throws<Exception>(() => new QInjector().Support(Node.IdentifierName).WithOperator(Operator.Plus));
            Assert.Throws<Exception>(() => new QInjector().Support(Node.BinaryExpression).WithArity(1));
            Assert.Throws<Exception>(() => new QInjector().Support(Node.LiteralExpression).WithName("item"));
            Assert.Throws<Exception>(() => new QInjector().Support(Node.IdentifierName).RefuseReference(Reference.Ref));
            Assert.Throws<Exception>(() => new QInjector().Support(Node.IdentifierName).As(Branch.Input));
        }

        [Fact]
        public void ValidateRefusesWhatItCannotCheck()
        {
            // The refusals come in this order: no branches, no Input branch, an empty expression,
            // then whitespace that yields no statement.
            Assert.Equal("Branches have not been set", Refused(new QInjector(), "x => x"));
            Assert.Equal("No Input Branch set", Refused(new QInjector().Support(Node.IdentifierName).As(Branch.Body), "x => x"));
            Assert.Equal("Expression is Empty or Null", Refused(Lambda(), ""));
            Assert.Equal("No element found", Refused(Lambda(), " "));

            var coding = Lambda();
            // Between Begin and End the injector refuses Validate with "Mismatched phase".
            coding.Begin();
            Assert.Equal("Mismatched phase", Refused(coding, "x => x"));
            coding.End();

            // Without "x =>" the binary expression itself is the input, and only the lambda is
            // allowed there.
            Assert.Contains("BinaryExpressionSyntax is not recognized as Input Branch", Refused(BinaryIdentifierLiteral(), "x == 1"));
        }

        [Fact]
        public void WhereOnRefusesAProviderOfAnotherType()
        {
            // The constructor takes the expression directly; asking for strings from an int
            // provider fails on the type check.
            var injector = new QInjector("x => x == 1");

            Assert.Equal("Mismatched type between method and interface",
                Assert.Throws<Exception>(() => injector.WhereOn<string>(new IntProvider())).Message);
        }
        #endregion
    }
}
