using System.Runtime.Serialization;

/// <summary>
/// Base of the achievements. Saved with the players' data: its record under "metadata" and
/// whether it is closed under "isClosed"; subclasses add their own progress keys. While a match
/// runs it listens to the AchivementsController's events, unless it is closed already.
/// </summary>
[System.Serializable]
public class BaseAchivement : BaseMetadata
{
    protected AchivementMetadata _metadata;
    private bool _isClosed;
    private AchivementsController _controller;

    public BaseAchivement(AchivementMetadata metadata)
    {
        _metadata = metadata;
    }

    public BaseAchivement(SerializationInfo info, StreamingContext ctxt)
        : base(info, ctxt)
    {
    }

    protected override void initBySerializationInfo(SerializationInfo info)
    {
        _metadata = (AchivementMetadata)info.GetValue("metadata", typeof(AchivementMetadata));
        _isClosed = info.GetBoolean("isClosed");
    }

    override public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        info.AddValue("metadata", _metadata);
        info.AddValue("isClosed", _isClosed);
    }

    override public void dealloc()
    {
        _controller = null;
        _metadata = null;
        base.dealloc();
    }

    //--------------------------------------
    // Properties
    //--------------------------------------

    public string name
    {
        get { return _metadata.name; }
    }

    public string description
    {
        get { return _metadata.description; }
    }

    public int index
    {
        get { return _metadata.index; }
    }

    public bool isClosed
    {
        get { return _isClosed; }
        set { _isClosed = value; }
    }

    //--------------------------------------
    // Listeners
    //--------------------------------------

    public void addListenersForAchivementController(AchivementsController controller)
    {
        if (_isClosed)
        {
            return;
        }
        _controller = controller;
        addListeners(controller);
    }

    /// <summary>
    /// Does nothing once the listeners are gone: after closing, or after closeAchivementForMatch.
    /// </summary>
    public void removeListenersForAchivementController(AchivementsController controller)
    {
        if (null == _controller)
        {
            return;
        }
        removeListeners(controller);
        _controller = null;
    }

    protected virtual void addListeners(AchivementsController controller)
    {
    }

    protected virtual void removeListeners(AchivementsController controller)
    {
    }

    //--------------------------------------
    // Closing
    //--------------------------------------

    /// <summary>
    /// The game shows the achievement, stops its listeners and marks it closed.
    /// </summary>
    protected void closeAchivement()
    {
        GameFacade.instance.closeAchivement(this);
    }

    /// <summary>
    /// Stops listening for the rest of this match; the next match listens again.
    /// </summary>
    protected void closeAchivementForMatch()
    {
        removeListenersForAchivementController(_controller);
    }
}
