// Stand-in for the 2012 Roslyn CTP (Roslyn.Compilers.CSharp): the syntax node classes that the project names,
// each wrapping the Microsoft.CodeAnalysis.CSharp node of the same name, with the members that the project calls.
using System.Collections.Generic;
using System.Linq;
using MS = Microsoft.CodeAnalysis;
using MSCS = Microsoft.CodeAnalysis.CSharp;
using MSSyntax = Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Roslyn.Compilers.CSharp
{
    #region Base classes
    public class ExpressionSyntax : SyntaxNode
    {
        internal ExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }
    }

    public class TypeSyntax : ExpressionSyntax
    {
        internal TypeSyntax(MS.SyntaxNode inner) : base(inner) { }

        /// <summary>
        /// Kind exists only on TypeSyntax and SyntaxToken here, and any kind missing from this
        /// stub's enum, such as PredefinedType for int, reads as None instead of its own value as
        /// in Roslyn.
        /// </summary>
        public SyntaxKind Kind
        {
            get { return KindOf(MSCS.CSharpExtensions.Kind(Inner)); }
        }
    }

    public class StatementSyntax : SyntaxNode
    {
        internal StatementSyntax(MS.SyntaxNode inner) : base(inner) { }
    }

    public class MemberDeclarationSyntax : SyntaxNode
    {
        internal MemberDeclarationSyntax(MS.SyntaxNode inner) : base(inner) { }

        internal static IEnumerable<SyntaxToken> Tokens(MS.SyntaxTokenList tokens)
        {
            return tokens.Select(t => new SyntaxToken(t)).ToList();
        }
    }
    #endregion

    #region Declarations
    public class CompilationUnitSyntax : SyntaxNode
    {
        internal CompilationUnitSyntax(MS.SyntaxNode inner) : base(inner) { }

        public SyntaxList<MemberDeclarationSyntax> Members
        {
            get { return new SyntaxList<MemberDeclarationSyntax>(((MSSyntax.CompilationUnitSyntax)Inner).Members); }
        }
    }

    public class NamespaceDeclarationSyntax : MemberDeclarationSyntax
    {
        internal NamespaceDeclarationSyntax(MS.SyntaxNode inner) : base(inner) { }

        public SyntaxList<MemberDeclarationSyntax> Members
        {
            get { return new SyntaxList<MemberDeclarationSyntax>(((MSSyntax.NamespaceDeclarationSyntax)Inner).Members); }
        }
    }

    public class ClassDeclarationSyntax : MemberDeclarationSyntax
    {
        internal ClassDeclarationSyntax(MS.SyntaxNode inner) : base(inner) { }

        public SyntaxList<MemberDeclarationSyntax> Members
        {
            get { return new SyntaxList<MemberDeclarationSyntax>(((MSSyntax.ClassDeclarationSyntax)Inner).Members); }
        }

        public SyntaxToken Identifier
        {
            get { return new SyntaxToken(((MSSyntax.ClassDeclarationSyntax)Inner).Identifier); }
        }

        /// <summary>
        /// A copied list of tokens rather than Roslyn's SyntaxTokenList, so callers get plain
        /// enumeration and LINQ calls such as Any, not the token list's own members.
        /// </summary>
        public IEnumerable<SyntaxToken> Modifiers
        {
            get { return Tokens(((MSSyntax.ClassDeclarationSyntax)Inner).Modifiers); }
        }
    }

    public class MethodDeclarationSyntax : MemberDeclarationSyntax
    {
        internal MethodDeclarationSyntax(MS.SyntaxNode inner) : base(inner) { }

        private MSSyntax.MethodDeclarationSyntax Method
        {
            get { return (MSSyntax.MethodDeclarationSyntax)Inner; }
        }

        public BlockSyntax Body
        {
            get { return (BlockSyntax)Wrap(Method.Body); }
        }

        public IEnumerable<SyntaxToken> Modifiers
        {
            get { return Tokens(Method.Modifiers); }
        }

        public TypeSyntax ReturnType
        {
            get { return (TypeSyntax)Wrap(Method.ReturnType); }
        }

        public SyntaxToken Identifier
        {
            get { return new SyntaxToken(Method.Identifier); }
        }

        public ParameterListSyntax ParameterList
        {
            get { return (ParameterListSyntax)Wrap(Method.ParameterList); }
        }
    }

    public class ParameterListSyntax : SyntaxNode
    {
        internal ParameterListSyntax(MS.SyntaxNode inner) : base(inner) { }

        public SyntaxList<ParameterSyntax> Parameters
        {
            get { return new SyntaxList<ParameterSyntax>(((MSSyntax.ParameterListSyntax)Inner).Parameters); }
        }
    }

    public class ParameterSyntax : SyntaxNode
    {
        internal ParameterSyntax(MS.SyntaxNode inner) : base(inner) { }

        public TypeSyntax Type
        {
            get { return (TypeSyntax)Wrap(((MSSyntax.ParameterSyntax)Inner).Type); }
        }

        public SyntaxToken Identifier
        {
            get { return new SyntaxToken(((MSSyntax.ParameterSyntax)Inner).Identifier); }
        }
    }

    public class PropertyDeclarationSyntax : MemberDeclarationSyntax
    {
        internal PropertyDeclarationSyntax(MS.SyntaxNode inner) : base(inner) { }

        public TypeSyntax Type
        {
            get { return (TypeSyntax)Wrap(((MSSyntax.PropertyDeclarationSyntax)Inner).Type); }
        }
    }

    public class FieldDeclarationSyntax : MemberDeclarationSyntax
    {
        internal FieldDeclarationSyntax(MS.SyntaxNode inner) : base(inner) { }

        public VariableDeclarationSyntax Declaration
        {
            get { return (VariableDeclarationSyntax)Wrap(((MSSyntax.FieldDeclarationSyntax)Inner).Declaration); }
        }
    }

    public class VariableDeclarationSyntax : SyntaxNode
    {
        internal VariableDeclarationSyntax(MS.SyntaxNode inner) : base(inner) { }

        public TypeSyntax Type
        {
            get { return (TypeSyntax)Wrap(((MSSyntax.VariableDeclarationSyntax)Inner).Type); }
        }
    }

    public class ConstructorDeclarationSyntax : MemberDeclarationSyntax
    {
        internal ConstructorDeclarationSyntax(MS.SyntaxNode inner) : base(inner) { }

        public IEnumerable<SyntaxToken> Modifiers
        {
            get { return Tokens(((MSSyntax.ConstructorDeclarationSyntax)Inner).Modifiers); }
        }
    }
    #endregion

    #region Statements
    public class BlockSyntax : StatementSyntax
    {
        internal BlockSyntax(MS.SyntaxNode inner) : base(inner) { }

        public SyntaxList<StatementSyntax> Statements
        {
            get { return new SyntaxList<StatementSyntax>(((MSSyntax.BlockSyntax)Inner).Statements); }
        }
    }

    public class ExpressionStatementSyntax : StatementSyntax
    {
        internal ExpressionStatementSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Expression
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.ExpressionStatementSyntax)Inner).Expression); }
        }
    }

    public class ReturnStatementSyntax : StatementSyntax
    {
        internal ReturnStatementSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Expression
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.ReturnStatementSyntax)Inner).Expression); }
        }
    }
    #endregion

    #region Expressions
    public class SimpleLambdaExpressionSyntax : ExpressionSyntax
    {
        internal SimpleLambdaExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }

        public SyntaxNode Body
        {
            get { return Wrap(((MSSyntax.SimpleLambdaExpressionSyntax)Inner).Body); }
        }

        public ParameterSyntax Parameter
        {
            get { return (ParameterSyntax)Wrap(((MSSyntax.SimpleLambdaExpressionSyntax)Inner).Parameter); }
        }
    }

    public class BinaryExpressionSyntax : ExpressionSyntax
    {
        internal BinaryExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Left
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.BinaryExpressionSyntax)Inner).Left); }
        }

        public ExpressionSyntax Right
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.BinaryExpressionSyntax)Inner).Right); }
        }

        public SyntaxToken OperatorToken
        {
            get { return new SyntaxToken(((MSSyntax.BinaryExpressionSyntax)Inner).OperatorToken); }
        }
    }

    public class PrefixUnaryExpressionSyntax : ExpressionSyntax
    {
        internal PrefixUnaryExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Operand
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.PrefixUnaryExpressionSyntax)Inner).Operand); }
        }

        public SyntaxToken OperatorToken
        {
            get { return new SyntaxToken(((MSSyntax.PrefixUnaryExpressionSyntax)Inner).OperatorToken); }
        }
    }

    public class PostfixUnaryExpressionSyntax : ExpressionSyntax
    {
        internal PostfixUnaryExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Operand
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.PostfixUnaryExpressionSyntax)Inner).Operand); }
        }

        public SyntaxToken OperatorToken
        {
            get { return new SyntaxToken(((MSSyntax.PostfixUnaryExpressionSyntax)Inner).OperatorToken); }
        }
    }

    public class ConditionalExpressionSyntax : ExpressionSyntax
    {
        internal ConditionalExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Condition
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.ConditionalExpressionSyntax)Inner).Condition); }
        }

        public ExpressionSyntax WhenTrue
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.ConditionalExpressionSyntax)Inner).WhenTrue); }
        }

        public ExpressionSyntax WhenFalse
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.ConditionalExpressionSyntax)Inner).WhenFalse); }
        }
    }

    public class ParenthesizedExpressionSyntax : ExpressionSyntax
    {
        internal ParenthesizedExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Expression
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.ParenthesizedExpressionSyntax)Inner).Expression); }
        }
    }

    public class InvocationExpressionSyntax : ExpressionSyntax
    {
        internal InvocationExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Expression
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.InvocationExpressionSyntax)Inner).Expression); }
        }

        public ArgumentListSyntax ArgumentList
        {
            get { return (ArgumentListSyntax)Wrap(((MSSyntax.InvocationExpressionSyntax)Inner).ArgumentList); }
        }
    }

    public class ArgumentListSyntax : SyntaxNode
    {
        internal ArgumentListSyntax(MS.SyntaxNode inner) : base(inner) { }

        public SyntaxList<ArgumentSyntax> Arguments
        {
            get { return new SyntaxList<ArgumentSyntax>(((MSSyntax.ArgumentListSyntax)Inner).Arguments); }
        }
    }

    public class ArgumentSyntax : SyntaxNode
    {
        internal ArgumentSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Expression
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.ArgumentSyntax)Inner).Expression); }
        }

        public SyntaxToken RefOrOutKeyword
        {
            // Read from Microsoft's RefKindKeyword, which can also hold an in keyword; that kind
            // is absent from the enum and reads as None, while ref and out map to RefKeyword and
            // OutKeyword.
            get { return new SyntaxToken(((MSSyntax.ArgumentSyntax)Inner).RefKindKeyword); }
        }
    }

    public class MemberAccessExpressionSyntax : ExpressionSyntax
    {
        internal MemberAccessExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }

        public ExpressionSyntax Expression
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.MemberAccessExpressionSyntax)Inner).Expression); }
        }

        public ExpressionSyntax Name
        {
            get { return (ExpressionSyntax)Wrap(((MSSyntax.MemberAccessExpressionSyntax)Inner).Name); }
        }
    }

    public class IdentifierNameSyntax : TypeSyntax
    {
        internal IdentifierNameSyntax(MS.SyntaxNode inner) : base(inner) { }

        public SyntaxToken Identifier
        {
            get { return new SyntaxToken(((MSSyntax.IdentifierNameSyntax)Inner).Identifier); }
        }
    }

    public class LiteralExpressionSyntax : ExpressionSyntax
    {
        /// <summary>
        /// Exposes no Token, unlike Roslyn's LiteralExpressionSyntax, so a literal's value can only
        /// be read from its text.
        /// </summary>
        internal LiteralExpressionSyntax(MS.SyntaxNode inner) : base(inner) { }
    }
    #endregion
}
