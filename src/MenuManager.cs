/*
 * Keeps one live menu at a time, built from the prefab path at the current index. Start builds the
 * first menu, and each switch moves the index by one, destroys the live menu and instantiates the
 * next one.
 */
using UnityEngine;

namespace TapLegend
{
    // Walks the menu chain; the main menu is built at launch.
    public class MenuManager : SingeltonBase<MenuManager>
    {
        string[] menus = { "uGUIMenus/MainMenu", "uGUIMenus/PlayerSelectionMenu", "uGUIMenus/LevelSelectionMenu" };
        int currentMenu;
        GameObject menu;

        void Start()
        {
            StartMenu();
        }

        public void StartMenu()
        {
            if (menu != null)
            {
                Destroy(menu);
            }
            menu = (GameObject) Instantiate(Resources.Load(menus[currentMenu]));
        }

        public void SwitchNextMenu()
        {
            currentMenu++;
            StartMenu();
        }

        public void SwitchPreviousMenu()
        {
            currentMenu--;
            StartMenu();
        }
    }
}
