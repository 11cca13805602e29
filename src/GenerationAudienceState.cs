/// <summary>
/// Phases of the crowd during a match: waiting, turning into zombies, leaving the tribune.
/// </summary>
public enum GenerationAudienceState
{
    kWaiting,
    kTurnIntoZombie,
    kLeaveTribune
}
