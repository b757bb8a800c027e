/*
 * Shows one level target. Sync pulls the new count, plays the collected animation when it falls or
 * the uncollected one when it rises, stores it, then updates the background and label from it.
 * Subclasses change where the count comes from and how labels show it. SetItemCount must run
 * before the base count is read, because it stores the item that count comes from.
 */
using Jewelery.Core.EntityObject;

using UnityEngine;

using Jewelery.Match3.Model;

public class TargetItem : MonoBehaviour
{

	public UILabel count;
	public UISprite background;
	public UISprite icon;

	ItemCount itemCount;
	GameObject panel;

    internal int currentCount, newCount;

	public TweenRotation rotationOnSuccess;
	public Color colorMany = new Color(0.2f, 0.12f, 0.09f),
                 colorZero = Color.white;

	public int size = 120;

	public void SetItemCount(ItemCount newitemCount, GameObject newPanel)
	{
		itemCount = newitemCount;
		panel = newPanel;
		icon.spriteName = GameLogic.GetSprite(itemCount.ItemKind, itemCount.Color);
		icon.MakePixelPerfect();
		Sync();
	}

	public void CheckCount()
	{
		if (newCount < currentCount)
		{
			CollectedAnimation();
		}

		if (newCount > currentCount)
		{
			UnCollectedAnimation();
		}

        currentCount = newCount;
	}
		
	public void SyncBackgroundIcon()
	{
		if (background != null)
		{
			// The background is shown only once the remaining count is zero or less.
			if (currentCount <= 0)
				NGUITools.SetActive(background.gameObject, true);
			else
				NGUITools.SetActive(background.gameObject, false);
		}
    }
	
    public void Sync() 
    {
		SetNewCount();
        CheckCount();
        SyncBackgroundIcon();
        SyncLabels();
    }

	public virtual void SetNewCount()
	{
		newCount = itemCount.Count;
	}

	public virtual	void SyncLabels()
	{
		if (count != null)
		{
			if (currentCount <= 0)
			{
				count.text = "0";
                count.color = colorZero;
			}
			else
			{
				count.text = currentCount.ToString();
				count.color = colorMany;
			}
        }
    }

	public void SetPosition(int i, int total)
	{
		if (total == 2)
		{
			size += 30;
		}

		if (total > 3)
		{
			size -= 20;
		}

		// Items are centred on zero, for example three items at size 120 sit at -120, 0 and 120.
		// Two items widen the spacing to 150, and more than three shrink it by 20.
		transform.localPosition = new Vector3(size * i - (total - 1) / 2.0f * size, 0, 0);

		if (total >= 4)
		{
			// Four or more items shrink the whole panel, for example 5 items scale it to 0.8.
			float scale = 4.0f / total;
			panel.transform.localScale = Vector3.one * scale;
		}
	}

    public void CollectedAnimation()
	{
		if (rotationOnSuccess != null)
		{
			rotationOnSuccess.ResetToBeginning();
			rotationOnSuccess.PlayForward();
            rotationOnSuccess.enabled = true;
		}
		if (icon != null)
		{
            icon.gameObject.AnimateGhost(2, 0.5f, null, null);
        }
    }
	
	public void UnCollectedAnimation()
	{
        if (icon != null)
        {
            icon.gameObject.AnimateGhost(2, 0.5f, null, null);
        }
    }
	

}
