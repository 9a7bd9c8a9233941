/// <summary>
/// Contract for items that can be picked up and then used.
/// </summary>
public interface IItem
{
    void PickUp();
    bool Use();
}
