/*
 * Plays a cutscene as numbered segments, from segment 2 up to framesAmount. Each segment starts
 * the camera, wrestler and blood clips for that number and resets the black overlay to opaque.
 * Update fades the overlay and moves to the next segment once the camera clip stops. The last
 * segment swaps the player texture and shows the blood object.
 */
using UnityEngine;

public class DeathWrestlerSceneBehaviour : MonoBehaviour {
    public Animation cameraAnimation;
    public Animation wrestlerAnimation;
    public Animation bloodAnimation;
    public GUITexture black;
    public GameObject blood;
    /// <summary>
    /// Only the camera clip name uses this field; the wrestler and blood clips use the literal
    /// prefix.
    /// </summary>
    public string TURN_TO_ZOMBIE_FRAME = "TurnToZombieFrame";
    private int framesAmount = 4;
    /// <summary>
    /// Start overwrites this with 2, so playback always begins at segment 2.
    /// </summary>
    private int currentFrame = 6;

    private Vector3 startPosition;

	private void Start () {
        startPosition = transform.position;
        // These speeds take effect only if the camera clips carry these names, i.e. when
        // TURN_TO_ZOMBIE_FRAME is set to that prefix.
        cameraAnimation["TurnToZombieType2Frame5"].speed = 2f;
        cameraAnimation["TurnToZombieType2Frame4"].speed = 1.5f;
        cameraAnimation["TurnToZombieType2Frame3"].speed = 0.8f;
        transform.position = startPosition;
        blood.SetActive(false);
        currentFrame = 2;

        PlayNextAnimationSegment();
    }

    private void Update() {
        if(black != null) {
            // Alpha drops by 3 per second, so a fully opaque overlay reaches zero after about 0.33
            // s.
            black.color = new Color(black.color.r, black.color.g, black.color.b, black.color.a - Time.deltaTime * 3);
        }

        // Only the camera animation gates progress. With framesAmount 4, segments play in the
        // order 2, 3, 4.
        if(currentFrame < framesAmount && !cameraAnimation.isPlaying) {
            currentFrame++;
            PlayNextAnimationSegment();
        }
    }

    private void PlayNextAnimationSegment() {
        if (black != null)
        {
            black.color = Color.black;
        }
        wrestlerAnimation.Play("TurnToZombieFrame" + currentFrame);
        cameraAnimation.Play(TURN_TO_ZOMBIE_FRAME + currentFrame);
        bloodAnimation.Play("TurnToZombieFrame" + currentFrame);
        // This is true only for the final segment.
        if(currentFrame == framesAmount) {
			GameFacade.instance.factory.setGreenPlayerTexture();
			blood.SetActive(true);
		}
    }
}
