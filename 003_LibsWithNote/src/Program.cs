using Roslyn.Compilers.CSharp;
using Roslyn.Scripting.CSharp;
using Roslyn.Scripting;

namespace RoslynTrainingConsole
{
    class Program
    {
        static void Main(string[] args)
        {
        }
    }
}
