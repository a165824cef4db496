public static class ServerUtilities
{
	public class BaseResponse
	{
		/// <summary>
		/// The server's answer, parsed.
		/// </summary>
		public JsonObject json;
	}
}
