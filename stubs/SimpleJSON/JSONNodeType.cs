// Stand-in for SimpleJSON's JSONNodeType: the kind of a JSON node (None = a key that is missing).
namespace SimpleJSON
{
    public enum JSONNodeType { Array = 1, Object = 2, String = 3, Number = 4, NullValue = 5, Boolean = 6, None = 7 }
}
