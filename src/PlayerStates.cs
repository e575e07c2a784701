public enum PlayerStates
{
    None,
    Idle,
    Up,
    Down,
    Dead
}
