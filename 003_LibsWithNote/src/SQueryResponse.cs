using System.Collections.Generic;

namespace RoslynTrainingConsole
{
    public class SQueryResponse<T> : ISQueryResponse<T>
    {
        private IEnumerable<T> _data;

        //The constructor binds the received IEnumerable<T> to the response

        public SQueryResponse(IEnumerable<T> data)
        {
            // Stores the reference only. If data is a lazy query, it is re-evaluated each time the
            // caller enumerates it.
            _data = data;
        }

        //Returns the IEnumerable<T> available 

        IEnumerable<T> ISQueryResponse<T>.GetIEnumerable()
        {
            // This is an explicit implementation, so it can be called only through an
            // ISQueryResponse<T> reference.
            return _data;
        }

        
    }
}
