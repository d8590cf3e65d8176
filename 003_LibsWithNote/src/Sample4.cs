/*
 * Report runs whatever delegates a script assigns to GetValues and CalculateResult; Sample4
 * assigns both through a session whose host is the report, then prints the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Roslyn.Scripting.CSharp;
using Roslyn.Scripting;
using Roslyn.Compilers;
using Roslyn.Compilers.CSharp;


namespace RoslynTrainingConsole
{
    public class Report
    {
        private readonly List<int> values = new List<int>();

        public void AddValue(int value)
        {
            values.Add(value);
        }

        public IEnumerable<int> Values
        {
            get
            {
                return values;
            }
        }

        private int result;

        public Action GetValues;

        public Func<int> CalculateResult;

        public void PrintResult()
        {
            if (GetValues != null)
            {
                GetValues();
            }

            if (CalculateResult != null)
            {
                // If CalculateResult is null, result keeps its previous value, 0 on the first
                // call.
                result = CalculateResult();
            }

            Console.WriteLine("The result of the calculation is {0}", result);
        }
    }

    class Sample4
    {
        public void Run()
        {
            Report report = new Report();

            ScriptEngine engine = new ScriptEngine();

            Session session = engine.CreateSession(report, typeof(Report));
            session.AddReference("System.Core");
            session.AddReference(report.GetType().Assembly.Location);
            session.AddReference("System.Data");
            session.AddReference("System.Data.Linq");
            // Needed before the next scripts so Values.Sum() binds to the LINQ Sum.
            session.Execute("using System.Linq;");

            // Each run of GetValues adds 1, 2 and 3, so the sum is 6; calling PrintResult again
            // would add them again and give 12.
            session.Execute("GetValues = () => { for(int i = 1; i <= 3; i++) AddValue(i); };");
            session.Execute("CalculateResult = () => Values.Sum();");

            report.PrintResult();
            Console.ReadLine();

        }
    }
}
