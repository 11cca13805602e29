using System.Runtime.Serialization;

/// <summary>
/// One animation of a unit or an attack: the clip name, its speed (0 or less keeps the clip's
/// own speed), the longest time it may run (0 means one second) and whether it cross-fades.
/// </summary>
[System.Serializable]
public class AnimationMetadata : BaseMetadata
{
    public string name;
    public float speed;
    public float maxSeconds;
    public bool isCrossFade;

    public AnimationMetadata(SerializationInfo info, StreamingContext ctxt)
        : base(info, ctxt)
    {
    }

    protected override void initBySerializationInfo(SerializationInfo info)
    {
        name = info.GetString("name");
        speed = info.GetSingle("speed");
        maxSeconds = info.GetSingle("maxSeconds");
        isCrossFade = info.GetBoolean("isCrossFade");
    }

    override public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        info.AddValue("name", name);
        info.AddValue("speed", speed);
        info.AddValue("maxSeconds", maxSeconds);
        info.AddValue("isCrossFade", isCrossFade);
    }

    override public void dealloc()
    {
        name = null;
        base.dealloc();
    }
}
