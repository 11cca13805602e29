/// <summary>
/// Plays a sound from the game sounds folder, the one SoundController.playGameSound reads.
/// </summary>
public class PlayGameSoundAction : PlaySoundAction
{
    private const string kGameSoundsFolder = "game/";

    public PlayGameSoundAction(string soundName, float volume)
        : base(null == soundName ? null : kGameSoundsFolder + soundName, volume)
    {
    }
}
