using UnityEngine;

public class ScenesLogic
{
    /// <summary>Leaves the game: the game object and its board go away.</summary>
    public void QuitGame()
    {
        if (The.gameLogic != null)
            Object.Destroy(The.gameLogic.gameObject);
    }
}
