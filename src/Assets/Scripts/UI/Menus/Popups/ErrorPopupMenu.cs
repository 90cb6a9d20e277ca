/*
 * Error popup whose close button calls the menu manager's OnBack(true).
 */
using UnityEngine;

public class ErrorPopupMenu : MenuScreen
{
    public void OnCloseButton()
    {
        MenuManager.Instance.OnBack(true);
    }
}
