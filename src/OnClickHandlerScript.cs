using UnityEngine;

public class OnClickHandlerScript : MonoBehaviour {
    /// <summary>
    /// Created with new rather than through AddComponent.
    /// </summary>
    SubMenusListener sml = new SubMenusListener();
    
    public void OnClick(GameObject obj)
    {
        sml.myOnClick(obj);
    }
}
