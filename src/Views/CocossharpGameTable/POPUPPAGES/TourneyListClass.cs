/*
 * Pairs a header string with a value string, both set after parameterless construction.
 */
namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    public class TourneyListClass
    {
        public string HeaderName { get; set; }
        public string Value { get; set; }

        public TourneyListClass() { }
    }
}
