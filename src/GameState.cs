/// <summary>
/// Whether the match is still on.
/// </summary>
public enum GameState {
	Playing, GameOver
}
