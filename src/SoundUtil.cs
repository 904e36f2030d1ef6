/*
 * Static wrappers that pass sound requests to the SoundManager and BGMManager singletons. Each
 * call does nothing when the singleton it needs has no instance. PlayVoice links the two managers:
 * the length reported for the voice is handed to the BGM manager's ducking, which a saved option
 * can switch off.
 */
using UnityEngine;

/// <summary>
///  サウンドユーティリティクラス
/// </summary>
public static class  SoundUtil
{

    /// <summary>
    ///  SEを再生
    /// </summary>
    public static void PlaySE( SEID nSoundLabel )
    {
        if (Singleton<SoundManager>.HasInstance)
        {
            Singleton<SoundManager>.Instance.PlaySE(nSoundLabel);
        }
    }

    /// <summary>
    ///  ボイスを再生
    /// </summary>
    public static void PlayVoice(uint fix_id)
    {
        if (Singleton<SoundManager>.HasInstance)
        {
            float fLength = 0.0f;
            // fLength is filled in by SoundManager.PlayVoice and passed unchanged to Ducking
            // below.
            Singleton<SoundManager>.Instance.PlayVoice(fix_id, out fLength);

            //ダッキング有りならダッキング再生
            if(Singleton<BGMManager>.HasInstance)
            {
                // Ducking is on by default when no saved option is loaded. With a loaded option,
                // it runs only when m_OptionVoice is 0, and any other value turns it off.
                bool flag = true;
                LocalSaveOption saveOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
                if (saveOption != null)
                {
                    flag = (saveOption.m_OptionVoice == 0);
                }
                if (flag)
                {
                    Singleton<BGMManager>.Instance.Ducking(fLength);                    
                }
            }
            
        }
    }

    /// <summary>
    ///  BGM Play
    /// </summary>
    public static void PlayBGM(BGMManager.EBGM_ID eID , bool fadeIN)
    {
        if (Singleton<BGMManager>.HasInstance)
        {
            Singleton<BGMManager>.Instance.PlayBGM(eID, fadeIN);
        }
    }

    /// <summary>
    ///  BGM Play
    /// </summary>
    public static void PlayBGM( string strBGM , bool fadeIN )
    {
        if (Singleton<BGMManager>.HasInstance)
        {
            Singleton<BGMManager>.Instance.PlayBGM(strBGM, fadeIN);
        }
    }

    /// <summary>
    ///  BGM Stop
    /// </summary>
    public static void StopBGM( bool fade = false )
    {
        if (Singleton<BGMManager>.HasInstance)
        {
            // Both paths pass true as the first argument and differ only in the second: 1.5f with
            // fade, 0.30f without.
            if( fade == true )
            {
                Singleton<BGMManager>.Instance.StopBGM(true, 1.5f);
            }
            else
            {
                Singleton<BGMManager>.Instance.StopBGM(true, 0.30f);
            }
        }
    }

}
