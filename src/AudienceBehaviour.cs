/*
 * Fills the arena audience once, at Start: two rows of spectators go into the model's fake
 * audience list, and two more rows go into the real audience list. Each spectator gets a sprite
 * picked by weight and a random x. Its position is keyed by x, rounded to one decimal, plus the
 * row value. A key that is already taken skips that spectator, so a list can end up shorter than
 * its target. The key set lives from Start until dealloc clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AudienceBehaviour: BaseBehaviour {
	
	/// <summary>
	/// Holds "x_y" keys for slots already filled during setup. initSpectator reads it, so it must
	/// be created before initAudience runs.
	/// </summary>
	private HashSet<String> _usedPositionKeys;
	
	public override void Start () {
		_usedPositionKeys = new HashSet<string>();
		initAudience();
		base.Start();
	}
	
	public override void dealloc () {
		_usedPositionKeys.Clear();
		_usedPositionKeys = null;
		base.dealloc ();
	}
	
	private void initAudience()
    {
        NGUIUtils.resetNGuiDepth();
        // These weights pair by index with the atlas list. The second entry is fixed at 50, and
        // every other entry gets a fresh MathUtil.random(50, 150) draw on each run.
        int[] probabilities = new int[] {
            MathUtil.random(50, 150),
            50,
            MathUtil.random(50, 150),
            MathUtil.random(50, 150),
            MathUtil.random(50, 150),
            MathUtil.random(50, 150),
            MathUtil.random(50, 150)
        };
        List<string> spritesList = new List<string>(GameConstants.kAudienceAtlases);
        // Only the real audience list is emptied here before refilling.
        GameFacade.instance.model.audience.Clear();


        string spectatorSprite;
        Transform audienceParent = GameObjectUtils.childByName(GameFacade.instance.view.audience, "audiences");
        var audience = GameFacade.instance.model.audience;
        var fakeAudience = GameFacade.instance.model.fakeAudience;
        // The target count is split over two rows, and the inner loop compares against a float.
        // Example: 100 / 2f = 50, so j runs from 0 to 49 in each row.
        var maxSpectatorsCount = GameFacade.instance.factory.isWeakCpu ? 50 : 100;
        var rowsCount = 2;
        for (int i = 0; i < rowsCount; ++i)
        {
            for (int j = 0; j < maxSpectatorsCount / (float)rowsCount; ++j)
            {
                spectatorSprite = (string)ListUtils.randomObjectWithProbabilityTableFromList(spritesList, probabilities);
                // Fake rows pass y = 0.5 and then 0.38. initSpectator uses this value as the draw
                // height, not as depth.
                initSpectator(MathUtil.random(-GameConstants.kAudienceXPosition, GameConstants.kAudienceXPosition), 0.5f - 0.12f * i, spectatorSprite, audienceParent, ref fakeAudience, true);
            }
        }

        for (int j = 0; j < rowsCount; ++j)
        {
            for (int i = 0; i < maxSpectatorsCount / (float)rowsCount; ++i)
            {
                spectatorSprite = (string)ListUtils.randomObjectWithProbabilityTableFromList(spritesList, probabilities);
                // Real rows pass y = -4 and then -3.6. initSpectator uses this value as the z
                // coordinate.
                initSpectator(MathUtil.random(-GameConstants.kAudienceXPosition, GameConstants.kAudienceXPosition), -4f + 0.4f * j, spectatorSprite, audienceParent, ref audience, false);
            }
        }
    }	
	
	/// <summary>
	/// Rounds to one decimal, e.g. 3.14 gives 3.1 and 3.16 gives 3.2.
	/// </summary>
	private float roundValue(float result) {
		return Mathf.Round(result * 10.0f) / 10.0f;
	}

    private void initSpectator(float x, float y, string spectatorSprite, Transform audienceParent, ref List<GameObject> audience, bool isFake)
    {
	
		// Only x is rounded. y always comes from the fixed row formulas, so collisions are decided
		// by x alone within a row. A taken key returns before any prefab is created.
		x = roundValue(x);
		if(_usedPositionKeys.Contains(x+"_"+y)) return;
		_usedPositionKeys.Add(x+"_"+y);
		
		GameObject spectator = GameFacade.instance.factory.createPrefab("audience/zritel");
        NGUIUtils.setSpriteByName(spectator, spectatorSprite);
        spectator.transform.parent = audienceParent;
        // A fake spectator uses its row value as height and sits at z = -3. A real spectator sits
        // at height 0.3 and uses its row value as z.
        var drawZ = isFake ? (y) : 0.3f;
        y = isFake ? -3f : y;
        spectator.transform.position = new Vector3(x, drawZ, y);
        // Called only after the final position is set.
        NGUIUtils.handleNGuiDepthByZ(spectator);
        
        audience.Add(spectator);
        
        var scale = spectator.transform.localScale;
        // Quality above Middle gives y scale 0.35 and x scale 0.25; otherwise 0.3 and 0.2. The
        // sprite "audience2" keeps a positive x. Other sprites multiply by MathUtil.randomSign, so
        // their facing can flip.
        scale.y = GameFactory.graphicsQuality > GameFactory.GraphicsQuality.Middle ? 0.35f : 0.3f;
        var scaleXdir = GameFactory.graphicsQuality > GameFactory.GraphicsQuality.Middle ? 0.25f : 0.2f;
        scale.x = spectatorSprite == "audience2" ? scaleXdir : MathUtil.randomSign * scaleXdir;
        spectator.transform.localScale = scale;
    }
	
	/// <summary>
	/// Places a chair on a slanted grid in its parent's local space. Example: x = 2, y = 1 gives
	/// (-1.12, 0.26, 0.01).
	/// </summary>
	private GameObject initChair(float x, float y, Transform chairParent) {
		GameObject chair = GameFacade.instance.factory.createPrefab("audience/chair");
        chair.transform.parent = chairParent;
        chair.transform.localPosition = new Vector3(-1.5F + x * 0.15F + y * 0.08F, 0.19F + y * 0.07f, y * 0.01f);
        NGUIUtils.handleNGuiDepth(chair);
        
        return chair;
	}
	 	
}
