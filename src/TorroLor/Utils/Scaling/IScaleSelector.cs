/*
 * Detects the graphics scale and exposes it both as an enum and as a float.
 */
using TorroLor.Resolutor;

namespace TorroLor.Utils.Scaling
{
	public interface IScaleSelector
	{
		Scale GraphicScale { get; }
		float CurrentScale { get; }

		void DetectScale();
	}
}
