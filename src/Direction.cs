/// <summary>
/// The four ways the speaker faces and a wave travels.
/// </summary>
public enum Direction {
	Up, Down, Left, Right
}
