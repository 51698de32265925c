// Stand-in for UniRx's IReactiveProperty<T>: a reactive property whose value can be set.
namespace UniRx
{
    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }
}
