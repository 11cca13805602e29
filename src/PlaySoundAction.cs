/*
 * Plays a named sound on start and finishes when the sound stops.
 */
using UnityEngine;

public class PlaySoundAction : Action
{
    protected string _soundName;
    private AudioSource _audioSource;
    private float _volume;

    public PlaySoundAction(string soundName, float volume = 1)
    {
        _soundName = soundName;
        _volume = volume;
    }

    public override void dealloc()
    {
        _soundName = null;
        _audioSource = null;
        base.dealloc();
    }

    public override void startWithTarget(GameObject target)
    {
        base.startWithTarget(target);

        // With no sound name nothing plays and the source stays null, so the action is done at
        // once.
        if (_soundName == null)
        {
            return;
        }
        _audioSource = GameFacade.soundController.playSound(_soundName, _volume);
    }

    public override bool isDone()
    {
        return null == _audioSource;
    }

    public override void step(float dt)
    {
        // Once the source stops playing, the sound is stopped by name and the source is cleared,
        // which makes isDone true.
        if (null == _audioSource || _audioSource.isPlaying)
        {
            return;
        }
        GameFacade.soundController.stopSound(_soundName);
        _audioSource = null;
    }
}
