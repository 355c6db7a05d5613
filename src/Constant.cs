namespace AssemblyCSharp
{
	/// <summary>
	/// App42 keys and the name of the game's leaderboard.
	/// </summary>
	public class Constant
	{
		// The App42 API key.
		public string apiKey = "YOUR_APP42_API_KEY";

		// The App42 secret key.
		public string secretKey = "YOUR_APP42_SECRET_KEY";

		public string gameName = "Leaderboard";
	}
}
