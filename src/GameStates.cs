/// <summary>
/// None comes first so that GameManager's first ChangeState(PreGame) is not skipped as the same state.
/// </summary>
public enum GameStates
{
    None,
    PreGame,
    Gameplay,
    Pause,
    Die,
    Continue,
    Revive,
    PostGame
}
