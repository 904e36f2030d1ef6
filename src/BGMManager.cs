using UnityEngine;

/// <summary>
/// BGM管理
/// One source plays the music. A quest tune is an intro played once, then its body repeated;
/// other tunes repeat whole. The BGM option mutes it; a voice ducks it for its length.
/// </summary>
public class BGMManager : Singleton<BGMManager>
{
	/// <summary>
	/// BGM ID. 1_1 title, 2_1 main menu, 3_1 boss battle, 4_1 quest.
	/// </summary>
	public enum EBGM_ID
	{
		eBGM_1_1,
		eBGM_2_1,
		eBGM_3_1,
		eBGM_4_1,
	}

	private const string	BGM_RESOURCE_PATH	= "CardDM/Sound/BGM/";
	private const float		BGM_FADEIN_TIME		= 1.0f;
	private const float		BGM_DUCKING_VOLUME	= 0.3f;

	private AudioSource		m_AudioSrc			= null;
	private AudioClip		m_ClipIntro			= null;		//!< 一回だけ流す頭（無ければ null）
	private AudioClip		m_ClipBody			= null;		//!< 繰り返す本体
	private string			m_PlayName			= null;		//!< 再生中の曲（同じ曲の再リクエストは無視）
	private bool			m_Playing			= false;

	private bool			m_FadeIn			= false;
	private bool			m_FadeOut			= false;
	private float			m_FadeTime			= 0.0f;
	private float			m_FadeTimeMax		= 0.0f;
	private float			m_DuckingTime		= 0.0f;
	private bool			m_BGMEnable			= true;

	/// <summary>
	/// フェードアウト中
	/// </summary>
	public bool isFadeOut
	{
		get { return m_FadeOut; }
	}

	protected override void Awake()
	{
		base.Awake();
		m_AudioSrc = gameObject.GetComponent<AudioSource>();
		if (m_AudioSrc == null)
		{
			m_AudioSrc = gameObject.AddComponent<AudioSource>();
		}
	}

	/// <summary>
	/// ID指定で再生
	/// </summary>
	public void PlayBGM(EBGM_ID eID, bool bFadeIn)
	{
		AudioClip cIntro = null;
		AudioClip cBody = null;
		// Quest tunes come with the area, loaded into the game-main scene.
		if ((eID == EBGM_ID.eBGM_3_1 || eID == EBGM_ID.eBGM_4_1) && Singleton<SceneObjReferGameMain>.Instance != null)
		{
			SceneObjReferGameMain cRefer = Singleton<SceneObjReferGameMain>.Instance;
			cIntro	= (eID == EBGM_ID.eBGM_3_1) ? cRefer.m_BGMBossIntro : cRefer.m_BGMNormalIntro;
			cBody	= (eID == EBGM_ID.eBGM_3_1) ? cRefer.m_BGMBossBody : cRefer.m_BGMNormalBody;
		}
		if (cBody == null)
		{
			cBody = Resources.Load(BGM_RESOURCE_PATH + eID.ToString()) as AudioClip;
		}
		PlayClip(eID.ToString(), cIntro, cBody, bFadeIn);
	}

	/// <summary>
	/// リソース名指定で再生
	/// </summary>
	public void PlayBGM(string strBGM, bool bFadeIn)
	{
		if (strBGM == null || strBGM.Length <= 0)
		{
			return;
		}
		PlayClip(strBGM, null, Resources.Load(strBGM) as AudioClip, bFadeIn);
	}

	/// <summary>
	/// 停止：bFade なら fTime 秒でフェードアウトしてから止める
	/// </summary>
	public void StopBGM(bool bFade, float fTime)
	{
		if (m_Playing == false)
		{
			return;
		}
		if (bFade == false || fTime <= 0.0f)
		{
			StopImmediate();
			return;
		}
		// A fade-out already running goes on; asking again does not restart it.
		if (m_FadeOut == true)
		{
			return;
		}
		m_FadeIn		= false;
		m_FadeOut		= true;
		m_FadeTimeMax	= fTime;
		m_FadeTime		= fTime;
	}

	/// <summary>
	/// ボイス再生中、fLength 秒だけ音量を下げる
	/// </summary>
	public void Ducking(float fLength)
	{
		if (fLength > m_DuckingTime)
		{
			m_DuckingTime = fLength;
		}
	}

	private void PlayClip(string strName, AudioClip cIntro, AudioClip cBody, bool bFadeIn)
	{
		if (m_Playing == true && m_FadeOut == false && m_PlayName == strName)
		{
			return;
		}
		m_AudioSrc.Stop();
		m_PlayName		= strName;
		m_ClipIntro		= cIntro;
		m_ClipBody		= cBody;
		m_Playing		= true;
		m_FadeOut		= false;
		m_FadeIn		= bFadeIn;
		m_FadeTimeMax	= BGM_FADEIN_TIME;
		m_FadeTime		= 0.0f;
		m_AudioSrc.clip	= (cIntro != null) ? cIntro : cBody;
		m_AudioSrc.volume = GetVolume();
		m_AudioSrc.Play();
	}

	private void StopImmediate()
	{
		m_AudioSrc.Stop();
		m_AudioSrc.clip	= null;
		m_Playing		= false;
		m_FadeIn		= false;
		m_FadeOut		= false;
		m_PlayName		= null;
		m_ClipIntro		= null;
		m_ClipBody		= null;
	}

	private float GetVolume()
	{
		if (m_BGMEnable == false)
		{
			return 0.0f;
		}
		float fVolume = (m_DuckingTime > 0.0f) ? BGM_DUCKING_VOLUME : 1.0f;
		if (m_FadeIn == true || m_FadeOut == true)
		{
			fVolume *= System.Math.Max(0.0f, System.Math.Min(1.0f, m_FadeTime / m_FadeTimeMax));
		}
		return fVolume;
	}

	protected void Update()
	{
		// The option is on when m_OptionBGM is 1, or when nothing is saved yet.
		if (Singleton<LocalSaveManager>.HasInstance == true)
		{
			LocalSaveOption cOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
			m_BGMEnable = (cOption == null || cOption.m_OptionBGM == 1);
		}

		if (m_DuckingTime > 0.0f)
		{
			m_DuckingTime -= Time.deltaTime;
		}

		if (m_Playing == false)
		{
			return;
		}

		if (m_FadeOut == true)
		{
			m_FadeTime -= Time.deltaTime;
			if (m_FadeTime <= 0.0f)
			{
				StopImmediate();
				return;
			}
		}
		else if (m_FadeIn == true)
		{
			m_FadeTime += Time.deltaTime;
			if (m_FadeTime >= m_FadeTimeMax)
			{
				m_FadeIn = false;
			}
		}

		// The intro ends once, then the body repeats.
		if (m_AudioSrc.isPlaying == false && m_ClipBody != null)
		{
			m_AudioSrc.clip = m_ClipBody;
			m_AudioSrc.Play();
		}
		m_AudioSrc.volume = GetVolume();
	}
}
