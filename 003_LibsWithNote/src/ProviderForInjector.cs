/*
 * Same random 0/1 data as DataProvider, exposed to the QInjector through IQProvider<int> so
 * WhereOn results can be checked against CountOnes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QInjection.Injector;



namespace RoslynTrainingConsole
{
    public class ProviderForInjector : IQProvider<int> 
    {
        //Returns the IEnumerable<T> available  where T=> List<int>

        List<int> data = new List<int>();
        public IEnumerable<int> QueryInjectorGetIEnumerable()
        {
            return data;
        }
        public ProviderForInjector()
        {
        }
      
        //Provides the Data for underlying Data Structure
        
        internal void ProvideData()
        {
            Random r = new Random();
            // n is 0 to 99 and the loop is inclusive, so each call appends 1 to 100 values to the
            // list QueryInjectorGetIEnumerable returns.
            int n = r.Next(100);
            for (int i = 0; i <= n; i++)
            {
                data.Add(r.Next(2));
            }
        }
        #region Sample Methods

        public int CountOnes()
        { 
            return data.Where(x => x == 1).Count();
        }
        #endregion
    }
}
