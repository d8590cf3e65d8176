/*
 * Checks a node's operator or name against values gathered from its rules for the Validate
 * overloads, throwing an Exception on a mismatch and returning normally otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace QInjection.Injector
{
    internal partial class RuleValidator
    {
        /// <summary>
        /// Converts the Roslyn token to the Operator enum through Factory.GetOperator, then applies
        /// the count check below.
        /// </summary>
        private static void CheckOperator(Type ntype, Roslyn.Compilers.CSharp.SyntaxToken OperatorToken, List<Operator> operators)
        {
            //Check the operator
            Operator qinjectionop = Factory.GetOperator(OperatorToken);
            CheckOperator(ntype, qinjectionop, operators);
        }

        private static void CheckOperator(Type ntype, Operator qinjectionop, List<Operator> operators)
        {
            // Exactly one equal entry passes; zero means the operator is not allowed, and two or
            // more mean the rules list it twice.
            int found = operators.Where(x => x == qinjectionop).Count();
            if (found == 0)
            {
                throw new Exception(String.Format("Operator {0} not supported for node {1}", qinjectionop, ntype));

            }
            else if (found > 1)
            {
                throw new Exception(String.Format("Malformed operator-rule for node {0} on operator {1}", ntype, qinjectionop));
            }
        }

        private static void CheckName(Type ntype, String name, List<String> names)
        {
            // String equality is ordinal and case-sensitive, so "add" does not match a rule naming
            // "Add".
            int found = names.Where(x => x == name).Count();
            if (found == 0)
            {
                throw new Exception(String.Format("Name {0} not supported for node {1}", name, ntype));

            }
            else if (found > 1)
            {
                throw new Exception(String.Format("Malformed name-rule for node {0} with name {1}", ntype, name));
            }
        }
        private static void CheckNameRegex(Type ntype, String name, List<Regex> namesregex)
        {
            // All patterns must match: with ^Get and Async$, GetAsync passes but GetData throws,
            // and an empty list accepts any name.
            foreach (Regex regex in namesregex)
            {
                if (!regex.IsMatch(name))
                    throw new Exception(String.Format("Regulare Expression Error: Name {0} not supported for node {1}", name, ntype));

            }
        }

    }
}
