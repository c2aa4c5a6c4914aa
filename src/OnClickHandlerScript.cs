/*
 * Forwards a UI click, with the clicked GameObject, to its own SubMenusListener.
 */
using UnityEngine;

public class OnClickHandlerScript : MonoBehaviour {
    SubMenusListener subMenusListener = new SubMenusListener();
    
    public void OnClick(GameObject obj)
    {
        subMenusListener.myOnClick(obj);
    }
}
