/// <summary>
/// Time-goal achievement that closes once the saved time plus the current game time reaches
/// _metadata.time. When the metadata is marked as saved, the running total is stored under "time"
/// and reloaded into _time. Without that flag, _time stays zero and only the current game's time
/// counts.
/// </summary>
[System.Serializable]
public class TimeAchivement : BaseAchivement
{

    /// <summary>
    /// Time carried over from earlier saves.
    /// </summary>
    protected float _time;
    /// <summary>
    /// Most recent time reported by onTimeAction.
    /// </summary>
    protected float _gameTime;

    public TimeAchivement(AchivementMetadata metadata) : base(metadata)
    {
    }

    public TimeAchivement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) : base(info, ctxt)
    {
    }

    protected override void initBySerializationInfo(System.Runtime.Serialization.SerializationInfo info)
    {
        base.initBySerializationInfo(info);
        if (!_metadata.isSaved)
        {
            return;
        }
        _time = info.GetSingle("time");
    }

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
    {
        base.GetObjectData(info, ctxt);
        if (!_metadata.isSaved)
        {
            return;
        }
        // The sum is stored so that, after loading, _time already includes this game's progress.
        info.AddValue("time", _time + _gameTime);
    }

    protected override void addListeners(AchivementsController controller)
    {
        controller.onTimeAction += onTimeAction;
    }

    protected override void removeListeners(AchivementsController controller)
    {
        controller.onTimeAction -= onTimeAction;
    }

    protected virtual void onTimeAction(float time)
    {
        // This assigns rather than adds, so the reported time is taken as a running value. With a
        // saved 40, a goal of 60 and a reported 20, the total reaches 60 and the achievement
        // closes.
        _gameTime = time;
        if (_time + _gameTime < _metadata.time)
        {
            return;
        }
        closeAchivement();
    }
}
