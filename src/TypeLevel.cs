// The game's kinds of scene.
/// <summary>
/// Kind of the loaded scene, from its build index (ApplicationManager.GetLevelType).
/// </summary>
public enum TypeLevel
{
    others,
    mainMenu,
    infiniteLevelMap,
    standartLevelMap,
    battle
}
