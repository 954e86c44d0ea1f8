// Stand-in for the WMS's pair of values.
namespace Fensanix.Foundation.Classes
{
    public class PmxPair<TFirst, TSecond>
    {
        public PmxPair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First { get; private set; }

        public TSecond Second { get; private set; }
    }
}
