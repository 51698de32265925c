// Stand-in for UniRx's DoubleReactiveProperty: a ReactiveProperty<double>.
namespace UniRx
{
    public class DoubleReactiveProperty : ReactiveProperty<double>
    {
        public DoubleReactiveProperty() { }
        public DoubleReactiveProperty(double initialValue) : base(initialValue) { }
    }
}
