/*
 * Stores one integer in field b, read and written through property p.
 */
namespace RoslynTrainingConsole
{
    public class ClassData
    {
        int b;
        public int p
        {
           get { return b; }
           set { b = value; }
        }
    }
}
