/*
 * Combines the element and node instructor contracts into one interface.
 */
using System;
using System.Collections.Generic;
using QInjection.Injector.Contracts;

namespace QInjection.Injector
{
    public interface IInstructor : IElementsInstructor, INodesInstructor
    {
    }
}
