/// <summary>
/// Base type for ad providers; each subclass reports its AdNetwork.
/// </summary>
public abstract class AbstractEmptyAdProvider
{
    public abstract AdNetwork GetId();
}
