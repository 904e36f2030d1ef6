/*
 * Integer IDs for in-game menus, ending with GAMEMENU_MAX as the count of five values.
 */
using UnityEngine;

public class InGameMenuID : MonoBehaviour
{
    public const int GAMEMENU_NONE = 0;
    public const int GAMEMENU_CLOSE = 1;
    public const int GAMEMENU_QUESTINFO = 2;
    public const int GAMEMENU_OPTION = 3;
    public const int GAMEMENU_RETIRE = 4;
    public const int GAMEMENU_MAX = 5;
}
