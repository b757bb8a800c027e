using UnityEngine;

/// <summary>
/// The touch handler of a candy: a press starts a chain (or feeds an armed killer booster), and
/// dragging over the candy with the button held extends the chain.
/// </summary>
public class CandyObjectTouch : MonoBehaviour
{
    private const float TouchRadius = 0.45f;

    public void OnMouseDown()
    {
        CandyObject candy = GetComponent<CandyObject>();
        if (!The.gameLogic.CustomTouch(candy))
            Chain.Start(candy);
    }

    private void Update()
    {
        if (!Input.GetMouseButton(0) || Chain.IsEmpty() || Camera.main == null)
            return;
        Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Vector2.Distance(transform.position, mouse) < TouchRadius)
            Chain.Update(GetComponent<CandyObject>());
    }
}
