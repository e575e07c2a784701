/// <summary>
/// Names UIScene's screens; each value's number is its panel's index in UIScene.
/// </summary>
public enum UIScenes
{
	Splash,
	Intro,
	Gameplay,
	Continue,
	Gameover
}
