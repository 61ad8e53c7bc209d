// Stand-in for the vendor SDK's pair of values.
namespace GarsalinSDK
{
    /// <summary>Two values kept together.</summary>
    public class Pair<TFirst, TSecond>
    {
        public Pair()
        { }

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First { get; set; }
        public TSecond Second { get; set; }
    }
}
