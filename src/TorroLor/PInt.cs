/*
 * Wraps an int; implicit casts both ways let it stand anywhere an int is used.
 */
namespace TorroLor
{
	public struct PInt
	{
		#region Fields

		private readonly int value;

		#endregion

		#region Constructors

		public PInt(int value)
		{
			this.value = value;
		}

		#endregion

		#region Methods

		public static implicit operator int(PInt pInt)
		{
			return pInt.value;
		}

		public static implicit operator PInt(int value)
		{
			return new PInt(value);
		}

		#endregion
	}
}
