/// <summary>
/// The score of the running mission: points for distance driven, and kills.
/// </summary>
public static class GlobalScore {
	public static int Score;
	public static int Kills;
	
	public static void AddPoints(int points) {
		Score += points;
	}
}
