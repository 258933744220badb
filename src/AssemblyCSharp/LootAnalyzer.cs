/*
 * Declares an empty class holding no state, with only a public parameterless constructor.
 */
namespace AssemblyCSharp
{
    public class LootAnalyzer
    {
        public LootAnalyzer()
        {
        }
    }
}
