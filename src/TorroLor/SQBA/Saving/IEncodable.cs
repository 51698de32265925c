/*
 * JSON round trip: EncodeData writes state to a node, and DecodeData reads it back.
 */
using SimpleJSON;

namespace TorroLor.SQBA.Saving
{
	internal interface IEncodable
	{
		#region Основные методы
		JSONNode EncodeData();
		void DecodeData(JSONNode data);
		#endregion
	}
}
