/// <summary>
/// An object that gives its own GameObject the tag the other scripts look it up by.
/// </summary>
public interface IObjectWithTag
{
    void InitializeTag();
}
