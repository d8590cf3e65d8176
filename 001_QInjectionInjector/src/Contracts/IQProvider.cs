/*
 * Enumerates the Restriction kinds that instructors pair with a value.
 */
using System.Collections.Generic;

namespace QInjection.Injector.Contracts
{
    public enum Restriction
    {
        Arity,
        Operator,
        Name,
        NameRegex,
        Reference
    }
}
