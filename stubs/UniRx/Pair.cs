// Stand-in for UniRx's Pair<T>: a previous and a current value, as Pairwise emits them.
namespace UniRx
{
    public struct Pair<T>
    {
        public Pair(T previous, T current) { Previous = previous; Current = current; }
        public T Previous { get; }
        public T Current { get; }
    }
}
