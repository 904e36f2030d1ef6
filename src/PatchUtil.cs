/*
 * Reports whether an app update is needed by comparing two patch text entries with the version
 * built in. Before the text list arrives both lookups are empty, so it reports true.
 */
using UnityEngine;

public static class PatchUtil
{
    public static bool CheckAppUpdate()
    {
        string ver = PatchManager.Instance.GetPatchText("APP_VERSION_PATCH_ANDROID");
        if (ver == "3.2.0") {
            return false;
        }
        string multi_ver = PatchManager.Instance.GetPatchText("APP_VERSION_PATCH_MULTI_ANDROID");
        string ver_string = "[3.2.0]";
        if (multi_ver.IndexOf(ver_string) >= 0)
        {
            return false;
        }

        return true;
    }
}
