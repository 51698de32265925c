// Stand-in for UniRx's FloatReactiveProperty: a ReactiveProperty<float>.
namespace UniRx
{
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty() { }
    }
}
