/*
 * Translates a Roslyn syntax token into the injector's own Operator value through one static
 * lookup that reads only the token's kind, so a token gets the same result wherever it appears.
 */
using Roslyn.Compilers.CSharp;

namespace QInjection.Injector
{
    internal class Factory
    {
        internal static Operator GetOperator(SyntaxToken syntaxToken)
        {
            // Only the kind is read, so the same token maps to one value in every context: a
            // MinusToken gives Minus for both unary negation and subtraction.
            switch (syntaxToken.Kind)
            {
            case SyntaxKind.EqualsEqualsToken:
                return Operator.Equals;
            case SyntaxKind.ExclamationEqualsToken:
                return Operator.NotEquals;
            // Prefix and postfix decrement share this token, so they are not told apart here.
            case SyntaxKind.MinusMinusToken:
                return Operator.MinusMinus;
            case SyntaxKind.PlusPlusToken:
                return Operator.PlusPlus;
            case SyntaxKind.GreaterThanToken:
                return Operator.GreaterThan;
            case SyntaxKind.GreaterThanEqualsToken:
                return Operator.GreaterThanEquals;
            case SyntaxKind.LessThanToken:
                return Operator.LessThan;
            case SyntaxKind.LessThanEqualsToken:
                return Operator.LessThanEquals;
            case SyntaxKind.ExclamationToken:
                return Operator.LogicalNot;
            case SyntaxKind.AmpersandAmpersandToken:
                return Operator.LogicalAnd;
            case SyntaxKind.BarBarToken:
                return Operator.LogicalOr;
            case SyntaxKind.PlusToken:
                return Operator.Plus;
            case SyntaxKind.MinusToken:
                return Operator.Minus;
            case SyntaxKind.AsteriskToken:
                return Operator.Product;
            case SyntaxKind.SlashToken:
                return Operator.Division;
            case SyntaxKind.PercentToken:
                return Operator.Remainder;
            // A single ampersand maps to BitwiseAnd even when its operands are bool.
            case SyntaxKind.AmpersandToken:
                return Operator.BitwiseAnd;
            case SyntaxKind.BarToken:
                return Operator.BitwiseOr;
            case SyntaxKind.CaretToken:
                return Operator.BitwiseXor;
            case SyntaxKind.TildeToken:
                return Operator.BitwiseComplement;
            case SyntaxKind.GreaterThanGreaterThanToken:
                return Operator.ShiftRight;
            case SyntaxKind.LessThanLessThanToken:
                return Operator.ShiftLeft;
            // Any other kind, such as EqualsToken or PlusEqualsToken, yields None rather than
            // throwing, so callers must check for it.
            default:
                return Operator.None;
            }
        }
    }
}
