/*
 * Plays the named music through the shared sound controller, as an action that counts as finished
 * immediately.
 */
using UnityEngine;

public class PlayMusicAction : PlaySoundAction {
    public PlayMusicAction(string soundName) : base(soundName, 1f) { }

    public override void startWithTarget(GameObject target) {
        GameFacade.soundController.playMusic(_soundName);
    }

    public override bool isDone() {
        return true;
    }

    /// <summary>
    /// Nothing advances per frame here, because the sound controller handles playback once it has
    /// started.
    /// </summary>
    public override void step(float dt) {
    }
}
