namespace QInjection.Injector
{
    /// <summary>
    /// Indexes rule operations
    /// </summary>
    internal enum RuleType
    {
        /// <summary>
        /// Values count from zero in declaration order, so reordering changes each number.
        /// </summary>
        SupportedArity,
        SupportedOperator,
        SupportedName,
        SupportedNameRegex,
        SupportedReference
    }
}
