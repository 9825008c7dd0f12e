/// <summary>
/// A screen that the back key closes.
/// </summary>
public interface IPopup
{
    void RemovePopup();
}
