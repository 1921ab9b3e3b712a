/// <summary>
/// The speaker's firing cycle.
/// </summary>
public enum FireState {
	Idle, Charging, Fire, CoolDown
}
