/*
 * Keeps the ReferalsProgram given to its constructor; only this class can replace it.
 */
using TorroLor.Referals;

namespace TorroLor.GameCore.Features.Referals
{
	public class ReferalsFeature
	{
		public ReferalsFeature(ReferalsProgram referals)
		{
			Referals = referals;
		}

		public ReferalsProgram Referals { get; private set; }
	}
}
