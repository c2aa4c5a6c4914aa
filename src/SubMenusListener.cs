using TapLegend;
using UnityEngine;

/// <summary>
/// Sub-menu buttons: a click closes the popup that holds the button.
/// </summary>
public class SubMenusListener
{
    public void myOnClick(GameObject obj)
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        Transform subMenu = obj.transform;
        while (subMenu.parent != null)
        {
            subMenu = subMenu.parent;
        }
        Object.Destroy(subMenu.gameObject);
    }
}
