/// <summary>
/// Holds the static sound switch the game reads; it starts on.
/// </summary>
public class StaticParams {
	public static bool isSound = true;
}
