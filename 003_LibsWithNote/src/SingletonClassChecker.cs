using System.Linq;
using Roslyn.Compilers.CSharp;

namespace RoslynTrainingConsole
{
    partial class Sample2
    {
        public partial class SingletonClassChecker
        {
            //Collects what AnalyzeData reads: a static class, the types of fields and properties,
            //the static and non static methods and the non private constructors

            private void CollectData(ClassDeclarationSyntax cds)
            {
                isStatic = cds.Modifiers.Any(m => m.ValueText == "static");

                foreach (var member in cds.Members)
                {
                    if (member is FieldDeclarationSyntax)
                        propertyFieldTypes.Add((member as FieldDeclarationSyntax).Declaration.Type.ToString());
                    else if (member is PropertyDeclarationSyntax)
                        propertyFieldTypes.Add((member as PropertyDeclarationSyntax).Type.ToString());
                    else if (member is MethodDeclarationSyntax)
                        methodStaticNonStatic.Add((member as MethodDeclarationSyntax).Modifiers.Any(m => m.ValueText == "static") ? "static" : "nonstatic");
                    else if (member is ConstructorDeclarationSyntax)
                    {
                        //A constructor with no access modifier is private
                        if ((member as ConstructorDeclarationSyntax).Modifiers.Any(m => m.ValueText == "public" || m.ValueText == "protected" || m.ValueText == "internal"))
                            nonPrivateCnstrCounter++;
                    }
                }
            }
        }
    }
}
