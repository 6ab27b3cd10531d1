using UnityEngine;

/// <summary>
/// запускает требуемую систему спавна
/// </summary>
public class SpawnSystemManager
{
    /// <summary>
    /// текущая система спавна активная (по умолчанию выбирается на основе статики ApplicationManager)
    /// </summary>
    public BaseSpawnSystem CurrentSpawnSystem { get; private set; }

    /// <summary>
    /// перезапускает систему спавна
    /// </summary>
    public void ReactivateSpawnSystem()
    {
        if (CurrentSpawnSystem != null)
        {
            GameObject.Destroy(CurrentSpawnSystem.gameObject);
        }

        // The active scene name must be present in ResourceLoader.LevelNames, or no spawn system
        // starts.
        var path = ResourceLoader.GetSpawnPath(Application.loadedLevelName, ApplicationManager.SelectedGameMode);

        if (path != string.Empty)
        {
            GameObject prefab = Resources.Load(path) as GameObject;
            // The prefab's own position and rotation are kept, so the spawn system is placed as
            // authored.
            CurrentSpawnSystem = (GameObject.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject).GetComponent<BaseSpawnSystem>();
        }
        else
            Debug.LogError("SpawnSystemManager. Не найден путь к префабу");
    }
}
