// The game's in-battle encyclopaedia window ("uiprefabs/UIWiki").
/// <summary>
/// Encyclopaedia of towers, spells, defence systems and monsters. Only what its callers need so
/// far: it opens and closes like any window.
/// </summary>
public class UiWiki : WindowDialog
{
    /// <summary>
    /// Opens the wiki on a newly unlocked item. Not filled in yet.
    /// </summary>
    public void ShowNewContent(ContentType type, int indexInStaticBaseInformation)
    {
    }
}
