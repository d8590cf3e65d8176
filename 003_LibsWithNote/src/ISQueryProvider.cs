/*
 * Declares an empty common base interface and two generic interfaces, each of which exposes a
 * sequence of T.
 */
using System.Collections;
using System.Collections.Generic;

namespace RoslynTrainingConsole
{
    public interface ISQueryProvider<T> : ISQueryBaseProvider
    {
        /// <summary>
        /// The script built in SQuery calls this method by name on its host object, so renaming it
        /// breaks query execution.
        /// </summary>
        IEnumerable<T> SqueryGetIEnumerable();
    }


    public interface ISQueryResponse<T> : ISQueryBaseProvider
    {
        IEnumerable<T> GetIEnumerable();
    }


    public interface ISQueryBaseProvider
    {
    }
}
