/*
 * Opens the Goal page from a top-bar click, but only on the default page, outside the end-level
 * burn, and while chips may move.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetTopBar : MonoBehaviour
{
	protected Button button;

    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(() => { OnClick(); });
    }

    void OnClick()
    {
        if (!SessionAssistant.main.isBurningEndLevel && UIServerNix.main.isDefaultPage)
        {
            if (GameManager.Instance.canMoveChip == true)
            {
                // Chip moves are blocked before the page opens.
                GameManager.Instance.canMoveChip = false;
                UIServerNix.main.ShowPage("Goal");
            }
        }
    }
}
