/*
 * Shows one board cell from its CellConfig as a group of sprites laid out on a fixed grid.
 * SetConfig switches the block, item, cage and collector sprites on or off and picks their sprite
 * names. SetPosition places and scales the cell by its column and row.
 */
using UnityEngine;

public class CellConfigSprite : MonoBehaviour
{
	/// <summary>
	/// Grid spacing in local units between neighbouring cells.
	/// </summary>
	public const int CellSize = 26;
	/// <summary>
	/// Uniform scale applied to every cell by SetPosition.
	/// </summary>
	public const float CellScale = 0.33f;
	internal CellConfig cellConfig;
    [SerializeField]
    public UISprite block;
    [SerializeField]
    public UISprite collector;
    [SerializeField]
    public UISprite item;
    [SerializeField]
    public UISprite cage;

    private void Awake()
    {
    }

    /// <summary>
    /// Stores the config, then either hides the whole cell when it is not available or shows it and
    /// sets each sprite. Cell kinds without a case, such as MovingJelly, keep whatever sprite name
    /// block already had.
    /// </summary>
    public void SetConfig(CellConfig newcellConfig)
    {
        cellConfig = newcellConfig;
        if (cellConfig.isAvalable)
        {
            NGUITools.SetActive(gameObject, true);
            switch (cellConfig.cellKind)
            {
                case CellKind.Normal:
                    block.spriteName = "Block";
                    break;
                case CellKind.Jelly:
                    block.spriteName = "Jelly";
                    break;
                case CellKind.Jelly2:
                    block.spriteName = "Jelly2";
                    break;
                case CellKind.Chocolate:
                    block.spriteName = "Chocolate";
                    break;
            }
            // The item is switched on before the checks below so that only the listed cases hide
            // it again. None hides it, and so does a Normal item with Random color, since no fixed
            // color is known until play.
            NGUITools.SetActive(item.gameObject, true);
            item.spriteName = GameLogic.GetSprite(cellConfig.startItem, cellConfig.startColor);
            switch (cellConfig.startItem)
            {
                case ItemKind.None:
                    NGUITools.SetActive(item.gameObject, false);
                    break;
                case ItemKind.Normal:
                    if (cellConfig.startColor == ColorKind.Random)
                    {
                        NGUITools.SetActive(item.gameObject, false);
                    }
                    break;
            }

            NGUITools.SetActive(cage.gameObject, cellConfig.cage);
            NGUITools.SetActive(collector.gameObject, cellConfig.collector);
        }
        else
        {
            NGUITools.SetActive(gameObject, false);
        }
    }

    /// <summary>
    /// Rows grow downward because y is negated. For example, x = 2 and y = 3 give a local position
    /// of (52, -78) at scale 0.33.
    /// </summary>
    public void SetPosition(int x, int y)
    {
        transform.localPosition = new Vector2(CellSize * x, -CellSize * y);
        transform.localScale = Vector3.one * CellScale;

    }
}
