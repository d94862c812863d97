/// <summary>
/// Something the player can look at and use: FPCameraController shows ShowMessage on the
/// interaction panel and calls Interact when E goes down.
/// </summary>
public interface Interactable
{
    void Interact();
    string ShowMessage();
}
