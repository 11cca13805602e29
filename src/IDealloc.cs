/// <summary>
/// Anything that releases its references by hand before it is dropped.
/// </summary>
public interface IDealloc
{
    void dealloc();
}
