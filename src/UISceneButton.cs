/// <summary>
/// Opens its target scene: the intro's play, continue's continue and skip, game over's play again.
/// </summary>
public class UISceneButton : UIButton
{
	public UIScenes Target;

	protected override void onClick()
	{
		Service<UIScene>.Instance.Scene = Target;
	}
}
