/// <summary>
/// String constants for PlayerPrefs keys, each equal to its own field name, so callers such as the
/// mute volume lookup share one spelling.
/// </summary>
public class PlayerPrefsKeys
{
	public const string FacebookConnected = "FacebookConnected";
	public const string FacebookRefused = "FacebookRefused";

	public const string CoinsValue = "CoinsValue";
	public const string MuteValue = "MuteValue";
	public const string SettingsValue = "SettingsValue";
}
