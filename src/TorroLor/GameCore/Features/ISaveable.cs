/*
 * Save contract built on a save key plus a JSON round trip: generate data for saving, and prepare
 * state from loaded data.
 */
namespace TorroLor.GameCore.Features
{
	internal interface ISaveable
	{
		string SaveKey { get; }
		SimpleJSON.JSONNode GenerateSaveData();
		void PrepareFromLoad(SimpleJSON.JSONNode saveData);
	}
}
