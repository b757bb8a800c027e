/*
 * Drives the in-game HUD from the running game. SetLevel picks the goal panel for the level's win
 * condition and shows the time countdown only on a time-limited level. Sync then refreshes that
 * panel, the moves left, the score and the booster buttons. Awake stores the component in a static
 * field so other code can reach it.
 */
using UnityEngine;

/// <summary>
/// The in-game HUD: the goal panel of the level's win condition, moves or time left, score and
/// the booster buttons.
/// </summary>
public class GameGuiJelly : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the HUD that awoke last.
    /// </summary>
    public static GameGuiJelly instance;
    public TargetItem targetItemPrefab;
    public Minimap minimapPrefab;
    public GameObject timeMovesPanel;
    public UILabel movesLabel;
    public PassedTimeCountDown timeLeft;
    public UILabel scoreLabel;
    public GameObject scoresPanel;
    public GameObject destroyTargetItemsPanel;
    public GameObject collectTargetItemsPanel;
    public GameObject showTargetItemsPanel;
    public GameObject destroyAllJellyPanel;
    public GameObject destroyAllChocolatePanel;
    public GameObject destroyAllMovingJellyPanel;

    /// <summary>
    /// Chosen by SetLevel. Until then it is null, and Sync skips the goal panel's refresh.
    /// </summary>
    private GameObject goalPanel;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>Shows the goal panel of the level's win condition and hides the others.</summary>
    public void SetLevel(LevelConfig level)
    {
        goalPanel = GetGoalPanel(level.WinCondition);
        NGUITools.SetActive(timeLeft.gameObject, level.IsTimeLimit);
        // Unassigned panels are skipped. The chosen panel is shown and every other one is hidden.
        foreach (GameObject panel in new[] { scoresPanel, destroyTargetItemsPanel, collectTargetItemsPanel, showTargetItemsPanel,
                     destroyAllJellyPanel, destroyAllChocolatePanel, destroyAllMovingJellyPanel })
        {
            if (panel != null)
                NGUITools.SetActive(panel, panel == goalPanel);
        }
    }

    private GameObject GetGoalPanel(WinCondition winCondition)
    {
        switch (winCondition)
        {
            case WinCondition.DestroyTargetItems:
                return destroyTargetItemsPanel;
            case WinCondition.CollectTargetItems:
                return collectTargetItemsPanel;
            case WinCondition.ShowTargetItems:
                return showTargetItemsPanel;
            case WinCondition.DestroyAllJelly:
                return destroyAllJellyPanel;
            case WinCondition.DestroyAllChocolate:
                return destroyAllChocolatePanel;
            case WinCondition.DestroyAllMovingJelly:
                return destroyAllMovingJellyPanel;
            // None and Scores both fall through to the scores panel.
            default:
                return scoresPanel;
        }
    }

    public void Sync()
    {
        if (goalPanel != null)
            goalPanel.SendMessage("Sync");
        GameLogic game = The.gameLogic;
        // Moves left is the limit minus moves made, so a limit of 20 after 7 moves shows 13.
        // Without a move limit, the label is blank.
        movesLabel.text = The.level.IsMoveLimit ? ((int) game.MoveLimit - game.moves).ToString() : string.Empty;
        scoreLabel.text = ((int) game.score).ToString();
        BoosterButton.UpdateAllButtons();
    }
}
