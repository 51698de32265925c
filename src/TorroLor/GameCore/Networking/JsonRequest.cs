using System;
using System.Security.Cryptography;
using System.Text;
using SimpleJSON;
using TorroLor.SQBA.Utils;
using UnityEngine.Networking;

namespace TorroLor.GameCore.Networking
{
	/// <summary>
	/// Posts JSON to the game server and hands the JSON answer on; an answer with "error" fails
	/// with its code and message.
	/// </summary>
	internal static class JsonRequest
	{
		#region Methods

		/// <summary>
		/// The body is signed with the shared secret (HMAC-SHA256, hex) in X-Signature; the
		/// player key, once known, goes in X-Player-Key.
		/// </summary>
		internal static void Post(string url, string secret, string playerKey, JSONNode body, Block<JSONNode> onSuccess, FailBlock onFail)
		{
			byte[] data = Encoding.UTF8.GetBytes(body.ToString());
			var request = new UnityWebRequest(url, "POST");
			request.uploadHandler = new UploadHandlerRaw(data);
			request.downloadHandler = new DownloadHandlerBuffer();
			request.SetRequestHeader("Content-Type", "application/json");
			if (!string.IsNullOrEmpty(secret)) {
				request.SetRequestHeader("X-Signature", Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), data)));
			}
			if (!string.IsNullOrEmpty(playerKey)) {
				request.SetRequestHeader("X-Player-Key", playerKey);
			}

			request.SendWebRequest().completed += (operation) => {
				JSONNode answer = null;
				if (request.result == UnityWebRequest.Result.Success) {
					try {
						answer = JSONNode.Parse(request.downloadHandler.text);
					} catch (Exception e) {
						request.Dispose();
						onFail.SafeInvoke((long)FailCode.Common, e.Message);
						return;
					}
				}
				long code = request.responseCode;
				string error = request.error;
				request.Dispose();

				if (answer == null) {
					onFail.SafeInvoke(code > 0 ? code : (long)FailCode.Common, error);
				} else if (answer.HasKey("error")) {
					onFail.SafeInvoke(answer["error"].AsLong, answer["message"]);
				} else {
					onSuccess.SafeInvoke(answer);
				}
			};
		}

		#endregion
	}
}
