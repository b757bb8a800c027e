using System.IO;
using UnityEngine;

/// <summary>Starts the level editor on the level file at levelPath (a new level when there is none) and draws it.</summary>
public class LevelEditor : MonoBehaviour
{
    public GamePrefabs prefabs;
    public string levelPath;
    public EditorGuiJelly editor;

    private void Start()
    {
        editor = new EditorGuiJelly { prefabs = prefabs, levelPath = levelPath };
        LevelConfigAbstract level;
        if (File.Exists(levelPath))
        {
            GameObject go = new GameObject(Path.GetFileNameWithoutExtension(levelPath));
            level = LevelConfig.Deserialize(File.ReadAllText(levelPath), go.AddComponent<LevelConfig>());
        }
        else
            level = editor.CreateNewLevel();
        editor.OnLevelChanged(level);
    }

    private void OnGUI()
    {
        editor.Draw(new Vector2(Screen.width, Screen.height));
    }
}
