// Stand-in for UniRx's BoolReactiveProperty: a ReactiveProperty<bool>.
namespace UniRx
{
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }
}
