/*
 * Stages under which allowed syntax node types are registered and checked.
 */
namespace RoslynTrainingConsole
{
    public enum SQEC
    {
        LambdaExpressionBinary,
        Input,
        Expression,
        LeftMember,
        RightMember,
    }
}
