/// <summary>
/// What ClickManager calls on the object under the pointer: press, hold, release over it, leave it.
/// </summary>
public interface IInteragable
{
    void BtPressed();
    void BtPressing();
    void BtReleased();
    void BtOutArea();
}
