/*
 * Counts enemy kills through the controller's onKilledZombie event and closes the achievement once
 * the saved count plus this match's kills reaches _metadata.time.
 */
using System.Runtime.Serialization;

/// <summary>
/// Closes once _metadata.time enemies are killed. Kills count per match; with metadata isSaved
/// the count of earlier matches is kept and saved under "countZombies".
/// </summary>
[System.Serializable]
public class KilledZombiesAchivement : BaseAchivement
{
    protected int _countZombies;
    protected int _gameCountZombies;

    public KilledZombiesAchivement(AchivementMetadata metadata) : base(metadata)
    {
    }

    public KilledZombiesAchivement(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
    {
    }

    protected override void initBySerializationInfo(SerializationInfo info)
    {
        base.initBySerializationInfo(info);
        if (!_metadata.isSaved)
        {
            return;
        }
        // Without isSaved this key is never read, so _countZombies stays 0.
        _countZombies = info.GetInt32("countZombies");
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        base.GetObjectData(info, ctxt);
        if (!_metadata.isSaved)
        {
            return;
        }
        // The in-memory _countZombies is left unchanged, so saving twice in one match does not
        // count that match's kills twice.
        info.AddValue("countZombies", _countZombies + _gameCountZombies);
    }

    protected override void addListeners(AchivementsController controller)
    {
        // Each match starts its own count from zero.
        _gameCountZombies = 0;
        controller.onKilledZombie += onKilledZombie;
    }

    protected override void removeListeners(AchivementsController controller)
    {
        controller.onKilledZombie -= onKilledZombie;
    }

    private void onKilledZombie(int type)
    {
        _gameCountZombies++;
        // With time 50 and 45 kills saved, the fifth kill of a match gives 50, which is not below
        // 50, so the achievement closes.
        if (_countZombies + _gameCountZombies < _metadata.time)
        {
            return;
        }
        closeAchivement();
    }
}
