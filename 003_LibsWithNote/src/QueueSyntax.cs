using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Roslyn.Compilers.CSharp;

namespace RoslynTrainingConsole
{
    //Holds a queue of code nodes later all will be place in sequential manner
    //to make a fomulated class file

    class QueueSyntax: IEnumerable<SyntaxNode>
    {
        /// <summary>
        /// FIFO order is the contract: nodes come back out in the exact order they were enqueued.
        /// </summary>
        Queue<SyntaxNode> _codequeue;

        #region Constructor

        internal QueueSyntax()
        {
            _codequeue = new Queue<SyntaxNode>();
        }

        #endregion

        #region Enqueue methods

       //Enqueue (Single)
        internal void Enqueue(SyntaxNode node)
       {
           _codequeue.Enqueue(node);
       }

       //Enqueue (Comma separated)
        internal void Enqueue(SyntaxList<SyntaxNode> nodeList)
       {

           // Items are added in list order, and an empty list adds nothing.
           foreach (var node in nodeList)
           {
               _codequeue.Enqueue(node);
           }
       }

       //Enqueue (Class Member)
        internal void Enqueue(SyntaxList<MemberDeclarationSyntax > memberList)
       {
           foreach (var member in memberList)
           {
               _codequeue.Enqueue(member);
           }
       }
        //Enqueue (Block statement)
        internal void Enqueue(SyntaxList<StatementSyntax> syntaxList)
        {
            foreach (var stmt in syntaxList)
            {
                _codequeue.Enqueue(stmt);
            }
        }


       #endregion

        #region DeQueue methods

       // Dequeue return null if the queue is empty

        internal SyntaxNode Dequeue()
       {
            // Returns null instead of throwing when the queue is empty, so callers must test for
            // null to detect the end.
            if (_codequeue.Count() > 0)
                return _codequeue.Dequeue();
            else
                return null;
       }

            #endregion

        #region IEnumerable<Syntax> Members

       //Interface Redirections    

        public IEnumerator<SyntaxNode> GetEnumerator()
        {
            // Enumerating does not remove items. Changing the queue during a foreach makes the
            // enumerator throw.
            return   _codequeue.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

       

        /// <summary>
        /// The non-generic path hands out the same queue enumerator, so both paths see the same
        /// order.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _codequeue.GetEnumerator();
        }

        #endregion
    }
}
