using System;
using System.Security.Cryptography;
using System.Text;
using LitJson;

/// <summary>
/// Builds signed requests to the game server and hands them to the NetworkQueue.
/// </summary>
public class SessionManager : Singleton<SessionManager>
{
	public const string SignatureHeader = "X-Signature";

	#region Settings
	public string serverUrl = "http://localhost:8080/";
	public string secret = "game-server-secret";
	#endregion

	/// <summary>
	/// HMAC-SHA256 of the body, in hex.
	/// </summary>
	public static string Sign(string body, string secret)
	{
		return System.Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(body)));
	}

	/// <summary>
	/// The body is taken and signed now; later changes to data reach the request only through
	/// SetSignedRequestBody.
	/// </summary>
	public NetworkQueue.Request SignedRequest<T>(string method, string endpoint, JsonObject data, Action<T, JsonObject> callback) where T : ServerUtilities.BaseResponse, new()
	{
		NetworkQueue.Request request = new NetworkQueue.Request();
		request.url = serverUrl + endpoint;
		request.onResponse = text =>
		{
			JsonObject json = (JsonObject)JsonMapper.ToWrapper(() => new JsonObject(), text);
			callback(new T { json = json }, json);
		};
		SetSignedRequestBody(request, data);
		return request;
	}

	public void SetSignedRequestBody(NetworkQueue.Request request, JsonObject data)
	{
		request.body = data.ToJson();
		request.signature = Sign(request.body, secret);
	}

	public void QueueRequest(NetworkQueue.Request request)
	{
		Singleton<NetworkQueue>.instance.Enqueue(request);
	}

	/// <summary>
	/// On the server's answer the price leaves the player's gems and the boost starts.
	/// </summary>
	public void PurchaseBoost(BoostDataModel boost, bool free)
	{
		JsonObject data = new JsonObject();
		data.SetString("boost", boost.name);
		data.SetBoolean("free", free);
		QueueRequest(SignedRequest<ServerUtilities.BaseResponse>("POST", "purchase_boost", data, (resp, json) =>
		{
			UserProfile.player.gems -= boost.Price;
			UserProfile.player.GetOrCreateBoost(boost).Start();
		}));
	}
}
