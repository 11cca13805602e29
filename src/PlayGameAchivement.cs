/*
 * Tracks which entries from the metadata's attack list have not yet been used to start a game.
 * Each game start removes its index. The achievement closes only for the match while entries
 * remain, and closes fully once the list is empty. The pending list is saved and loaded as one
 * comma-joined string under "units".
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayGameAchivement : BaseAchivement
{
    /// <summary>
    /// Holds the pending entries as strings so that they can be matched against index.ToString().
    /// </summary>
    private List<string> _units;


    public PlayGameAchivement(AchivementMetadata metadata) : base(metadata)
    {
        _units = new List<string>(_metadata.attacks);
    }

    public PlayGameAchivement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) : base(info, ctxt)
    {
    }

    protected override void initBySerializationInfo(System.Runtime.Serialization.SerializationInfo info)
    {
        base.initBySerializationInfo(info);
        // Rebuilds the pending list from the comma-joined string written by GetObjectData.
        _units = new List<string>(StringUtils.splitStringByCommas(info.GetString("units")));
    }

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
    {
        base.GetObjectData(info, ctxt);
        info.AddValue("units", StringUtils.joinStringByCommas(_units.ToArray()));
    }

    public override void dealloc()
    {
        _units.Clear();
        _units = null;
        base.dealloc();
    }

    protected override void addListeners(AchivementsController controller)
    {
        controller.onGameStartedAction += onGameStartedAction;
    }

    protected override void removeListeners(AchivementsController controller)
    {
        controller.onGameStartedAction -= onGameStartedAction;
    }

    protected void onGameStartedAction(int index)
    {
        // Remove does nothing for an index that was already removed or was never listed. With
        // attacks {"0","1"}, starting index 1 leaves {"0"} and closes for the match, and starting
        // 0 afterwards empties the list and closes the achievement.
        _units.Remove(index.ToString());
        if (_units.Count > 0)
        {
            closeAchivementForMatch();
            return;
        }
        closeAchivement();
    }

}
