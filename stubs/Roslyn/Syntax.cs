// Stand-in for the 2012 Roslyn CTP (Roslyn.Compilers.CSharp): the tree, node, token and list types
// that the project calls. It parses nothing itself: each type wraps its Microsoft.CodeAnalysis.CSharp counterpart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MS = Microsoft.CodeAnalysis;
using MSCS = Microsoft.CodeAnalysis.CSharp;
using MSSyntax = Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Roslyn.Compilers.CSharp
{
    public class SyntaxTree
    {
        private readonly MS.SyntaxTree _tree;

        private SyntaxTree(MS.SyntaxTree tree)
        {
            _tree = tree;
        }

        public static SyntaxTree ParseText(string text)
        {
            return new SyntaxTree(MSCS.CSharpSyntaxTree.ParseText(text));
        }

        public CompilationUnitSyntax GetRoot()
        {
            return (CompilationUnitSyntax)SyntaxNode.Wrap(_tree.GetRoot());
        }
    }

    /// <summary>
    /// Has no Kind, Parent or DescendantNodes, unlike Roslyn's SyntaxNode; only TypeSyntax and
    /// SyntaxToken report a kind in this stub.
    /// </summary>
    public class SyntaxNode
    {
        internal readonly MS.SyntaxNode Inner;

        internal SyntaxNode(MS.SyntaxNode inner)
        {
            Inner = inner;
        }

        /// <summary>
        /// Wraps a Microsoft node in the stand-in class of the same name, else in the nearest base class.
        /// </summary>
        internal static SyntaxNode Wrap(MS.SyntaxNode node)
        {
            if (node == null)
                return null;

            Type type = typeof(SyntaxNode).Assembly.GetType(typeof(SyntaxNode).Namespace + "." + node.GetType().Name);
            if (type == null || !typeof(SyntaxNode).IsAssignableFrom(type))
            {
                if (node is MSSyntax.TypeSyntax) type = typeof(TypeSyntax);
                else if (node is MSSyntax.ExpressionSyntax) type = typeof(ExpressionSyntax);
                else if (node is MSSyntax.StatementSyntax) type = typeof(StatementSyntax);
                else if (node is MSSyntax.MemberDeclarationSyntax) type = typeof(MemberDeclarationSyntax);
                else type = typeof(SyntaxNode);
            }

            return (SyntaxNode)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { node }, null);
        }

        internal static SyntaxKind KindOf(MSCS.SyntaxKind kind)
        {
            SyntaxKind result;
            return Enum.TryParse(kind.ToString(), out result) ? result : SyntaxKind.None;
        }

        public IEnumerable<SyntaxNode> ChildNodes()
        {
            return Inner.ChildNodes().Select(Wrap).ToList();
        }

        public IEnumerable<SyntaxNode> Ancestors(bool ascendOutOfTrivia)
        {
            return Inner.Ancestors(ascendOutOfTrivia).Select(Wrap).ToList();
        }

        public string GetText()
        {
            return Inner.ToString();
        }

        public override string ToString()
        {
            return Inner.ToString();
        }
    }

    public struct SyntaxToken
    {
        private readonly MS.SyntaxToken _token;

        internal SyntaxToken(MS.SyntaxToken token)
        {
            _token = token;
        }

        public SyntaxKind Kind
        {
            get { return SyntaxNode.KindOf(MSCS.CSharpExtensions.Kind(_token)); }
        }

        public string ValueText
        {
            get { return _token.ValueText; }
        }

        public override string ToString()
        {
            return _token.ToString();
        }
    }

    public class SyntaxList<T> : IEnumerable<T> where T : SyntaxNode
    {
        private readonly List<T> _nodes;

        internal SyntaxList(IEnumerable<MS.SyntaxNode> nodes)
        {
            _nodes = nodes.Select(n => (T)SyntaxNode.Wrap(n)).ToList();
        }

        public int Count
        {
            get { return _nodes.Count; }
        }

        public T this[int index]
        {
            get { return _nodes[index]; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }
    }

    /// <summary>
    /// The kinds that the project names, and the ref keyword of an argument, matched to Microsoft's kinds by name;
    /// any other kind reads as None.
    /// </summary>
    public enum SyntaxKind
    {
        None,
        OutKeyword,
        RefKeyword,
        ArrayType,
        EqualsEqualsToken,
        ExclamationEqualsToken,
        MinusMinusToken,
        PlusPlusToken,
        GreaterThanToken,
        GreaterThanEqualsToken,
        LessThanToken,
        LessThanEqualsToken,
        ExclamationToken,
        AmpersandAmpersandToken,
        BarBarToken,
        PlusToken,
        MinusToken,
        AsteriskToken,
        SlashToken,
        PercentToken,
        AmpersandToken,
        BarToken,
        CaretToken,
        TildeToken,
        GreaterThanGreaterThanToken,
        LessThanLessThanToken
    }

    public abstract class SyntaxWalker
    {
        /// <summary>
        /// Only recurses through child nodes, with no per-kind methods such as
        /// VisitClassDeclaration to override as Roslyn's walker has, so overriding Visit itself is
        /// the one hook.
        /// </summary>
        public virtual void Visit(SyntaxNode node)
        {
            foreach (SyntaxNode child in node.ChildNodes())
                Visit(child);
        }
    }
}
