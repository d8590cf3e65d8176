using System.Collections;
using System.Collections.Generic;

namespace QInjection.Injector
{
    /// <summary>
    /// Abstract LINQ Query Provider on which to build.
    /// </summary>
    /// <typeparam name="T">
    /// <c>IEnumerable</c> to produce
    /// </typeparam>
    public interface IQProvider<T> : IQBaseProvider
    {
        /// <summary>
        /// Required by QProvider for <c>IEnumerable</c> implementation.
        /// </summary>
        /// <returns>
        /// The <c>IEnumerable</c>.
        /// </returns>
        /// <remarks>This method is provided in order to prevent inadvertent infinite recursion.</remarks>
        IEnumerable<T> QueryInjectorGetIEnumerable();
    }

    /// <summary>
    /// Base of every <c>IQProvider</c>, whatever its <c>IEnumerable</c>.
    /// </summary>
    public interface IQBaseProvider
    {
    }
}
