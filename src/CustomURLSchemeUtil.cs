/*
 * Reports how the app was launched via a custom URL scheme, and checks on Android whether a given
 * package is installed. A URL scheme launch is recorded as a PlayerPrefs integer flag keyed by one
 * of the listed scheme names, and ErsURLScheme consumes the first such flag it finds.
 * CheckInstalledPackage walks the Android PackageManager's installed-application list through JNI
 * and calls GetPackageName for each entry. Both JNI methods open their own local reference frame
 * and close it in finally, so references created per call are released.
 */
using UnityEngine;

public static class CustomURLSchemeUtil
{
    /// <summary>
    /// Candidate PlayerPrefs keys, scanned in array order, so an earlier entry wins when several
    /// flags are set at once.
    /// </summary>
    private static string[] m_CustomURLSchemeList = new string[] {
                                                                    "pzdr_divine_release",
                                                                    "keri2_divine_release",
                                                                    "tenka_divine_release",
                                                                    "crazy_divine_release",
                                                                    "keri2_collabo",
                                                                    "oiyhgdafhat",
                                                                    "rjgkytkg4ya",
                                                                    "lfa36557y6h",
                                                                    "tahzfy6rt6y",
                                                                    "y7jistii4qy",
                                                                    "ruyu6yjyer4",
                                                                    "oi5y30thnas",
                                                                    "ite87itergj",
                                                                    "yuyxgw23u43",
                                                                    "ruhnjtybyq4",
    };

    //-----------------------------------------------------------------
    /**
     * 独自定義のURLスキーマのチェック
     * カスタムURLスキーマで起動されたかどうかのチェックを行う。
     */
    public static string ErsURLScheme()
    {
        // Returns the first key whose flag is set, for example the third entry if only that one
        // holds 1, and leaves any other set flags for later calls.
        for (int i = 0; i < m_CustomURLSchemeList.Length; i++)
        {
            int nFlag = PlayerPrefs.GetInt(m_CustomURLSchemeList[i], 0);
            // Only the value 1 counts as set; a missing key reads as the default 0, and any other
            // value is ignored.
            if (nFlag == 1)
            {
                //デバッグ表示
                Debug.Log("URL Scheme - " + m_CustomURLSchemeList[i]);
                //独自スキーマの情報 URL Scheme - xxxxx は useがグレーになるのでとっとと削除
                PlayerPrefs.DeleteKey(m_CustomURLSchemeList[i]);
                // Deleting and saving before returning makes the flag one-shot, so the next call
                // no longer reports the same launch.
                PlayerPrefs.Save();
                return m_CustomURLSchemeList[i];
            }
        }
        //デバッグ表示
        Debug.Log("URL Scheme None...");
        // The empty string is the "not launched by a known scheme" result that callers can test
        // for.
        return string.Empty;
    }

    //-----------------------------------------------------------------
    /**
     * パッケージ（パッケージ名）がインストールしてあるかどうかに対するチェックを行う
     */
    /// <summary>
    /// Android用 CheckInstalledPackage
    /// </summary>
    public static bool CheckInstalledPackage(string packageName)
    {
        // Stays false unless a matching entry is found, so a thrown exception also yields false.
        bool ret = false;

        //スレッドをJniに登録(確認)
        AndroidJNI.AttachCurrentThread();
        //ローカルフレームを作成
        AndroidJNI.PushLocalFrame(0);

        // Everything between PushLocalFrame and the PopLocalFrame in finally is scoped to this
        // frame, and the pop runs even when an exception is caught.
        try
        {
            // Javaクラス取得
            using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                //Java - UnityPlayerActivity
                using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // パッケージマネージャー取得
                    using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
                    {
                        // インストール済みの全パッケージ情報取得
                        using (AndroidJavaObject appInfoList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", 0))
                        {
                            //全パッケージ件数取得
                            int count = appInfoList.Call<int>("size");
                            // This is a linear scan over every installed application and stops at
                            // the first match.
                            for (int i = 0; i < count; i++)
                            {
                                //パッケージ取得
                                string app = GetPackageName(appInfoList, i);
                                // The match is exact and case-sensitive; a null packageName throws
                                // here, and the catch below turns that into a false result.
                                if (!string.IsNullOrEmpty(app) && packageName.Equals(app))
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            // Failures are only logged, so callers cannot tell an error apart from "not
            // installed".
            Debug.Log(e.Message);
        }
        finally
        {
            //ローカルフレームを削除する
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        return ret;
    }
    //-----------------------------------------------------------------
    /// <summary>
    /// パッケージ（パッケージ名）の取得
    /// </summary>
    private static string GetPackageName(AndroidJavaObject joApplicationInfoList, int index)
    {
        // Returned unchanged only if the lookup neither succeeds nor throws.
        string ret = string.Empty;

        //スレッドをJniに登録(確認)
        AndroidJNI.AttachCurrentThread();
        //ローカルフレームを作成
        AndroidJNI.PushLocalFrame(0);

        // Each call pushes a nested local frame, so the reference returned by the list's get is
        // freed on every loop iteration instead of building up across the whole scan.
        try 
        {
            //パッケージ（パッケージ名）の取得
            using (AndroidJavaObject application = joApplicationInfoList.Call<AndroidJavaObject>("get", index))
            {
                // Reads the packageName field of the ApplicationInfo entry.
                ret = application.Get<string>("packageName");
            }
        }
        catch (System.Exception)
        {
            // An empty result tells the caller to skip this entry; the finally block still pops
            // the frame.
            return string.Empty;
        }
        finally
        {
            //ローカルフレームを削除する
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        return ret;
    }

}
