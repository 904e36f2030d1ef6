/*
 * Base for in-game menus: setup, update and end hooks return true by default, opening and closing
 * toggle the GameObject, and NextMenu returns 0.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour
{
    public virtual bool MenuSetup()
    {
        return true;
    }

    public virtual bool MenuUpdate()
    {
        return true;
    }

    public virtual bool MenuEnd()
    {
        return true;
    }

    public virtual void OpenWindow()
    {
        gameObject.SetActive(true);
    }

    public virtual void CloseWindow()
    {
        gameObject.SetActive(false);
    }

    public virtual int NextMenu()
    {
        return 0;
    }
}
