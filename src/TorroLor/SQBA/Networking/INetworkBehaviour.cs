/*
 * Server calls for first launch, version checks, app info, archive download, purchase and
 * subscription validation, redeem codes and privacy policy agreement. Each call reports its result
 * through a success block or a FailBlock instead of returning it.
 */
using SimpleJSON;
using TorroLor.SQBA.Modules.Purchasing.RemoteValidation;

namespace TorroLor.SQBA.Networking
{
	/// <summary>
	/// Сетевое поведение.
	/// </summary>
	public interface INetworkBehaviour
	{
		#region Main methods
        void RequestFirstLaunch(Block<JSONNode> onSuccess, FailBlock onFail);
		void RequestVersionCheck(JSONNode parameters, Block<JSONNode> onSuccess, FailBlock onFail);
		void SendAdditionalAppInfo(JSONNode parameters, Block<JSONNode> onSuccess, FailBlock onFail);
		/// <summary>
		/// DownloadArchive is the only call here that hands back a string rather than a JSONNode.
		/// </summary>
		void DownloadArchive(string urlString, Block<string> onSuccess, FailBlock onFail);
		/// <summary>
		/// Purchase validation is split by platform, and each method takes its own validation info
		/// type.
		/// </summary>
		void RequestIOSPurchaseValidation(PurchaseValidationIos validationInfo, Block<JSONNode> onSuccess, FailBlock onFail);
		void RequestAndroidPurchaseValidation(PurchaseValidationAndroid validationInfo, Block<JSONNode> onSuccess, FailBlock onFail);
        void RequestSubscriptionValidation(string playerId, string iapName, string randKey, bool needReceipt, Block<JSONNode> onSuccess, FailBlock onFail);
        void RequestRedeemCode(string code, Block<JSONNode> onSuccess, FailBlock onFail);
        void RequestPrivacyPolicyAgreement(string playerId, string countryCode, Block<JSONNode> onSuccess, FailBlock onFail);
		#endregion
	}
}
