// Stand-in for UniRx's Unit: the value of an event that carries no data (e.g. a click).
namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }
}
