// Stand-in for Wintellect.PowerCollections.Pair<TFirst, TSecond>: two values held together.
// SelraBex only constructs it (MitraMarkup.OtherMitraObjects); First and Second read them back.
namespace Wintellect.PowerCollections
{
    public struct Pair<TFirst, TSecond>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }
    }
}
