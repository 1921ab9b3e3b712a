/// <summary>
/// Who sent a wave.
/// </summary>
public enum WaveType {
	Player, Enemy
}
