using UnityEngine;

/// <summary>A candy that takes several hits: lives counts them down and its label shows them.</summary>
public abstract class LivesCandy : CandyObject
{
    public int lives = 1;
    public UILabel livesLabel;

    private void Start()
    {
        SetText();
    }

    protected virtual int GetLives()
    {
        return lives;
    }

    protected void SetText()
    {
        if (livesLabel != null)
            livesLabel.text = GetLives().ToString();
    }
}
