/*
 * Callback delegates that return nothing and take zero, one or two arguments.
 */
namespace TorroLor
{
	public delegate void Block();

	public delegate void Block<T>(T arg);

	public delegate void Block<T1, T2>(T1 arg1, T2 arg2);
}
