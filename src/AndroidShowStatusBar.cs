/*
 * Leaves full-screen mode one frame after the object starts, when the screen is full-screen.
 */
using UnityEngine;
using System.Collections;

public class AndroidShowStatusBar : MonoBehaviour
{

    void Start()
    {
        StartCoroutine(SetNotFullScreen());
    }

    IEnumerator SetNotFullScreen()
    {
        yield return 0;
        if (Screen.fullScreen)
        {
            Screen.fullScreen = false;
        }
    }
}
