/// <summary>
/// What the game does once the player answers the pending alert.
/// </summary>
public enum EtceteraActions
{
    None,
    Quit,
    Retry
}
