/*
 * Runs the scene-transition overlay: a main fade animation, a loading frame that shows asset
 * bundle download progress, a busy dialog and a random gameplay tip. SceneFadeIn and SceneFadeOut
 * start the animations and put m_SceneFadeState into an "in progress" value. Update advances both
 * animations every frame and moves that state to its matching "finished" value once they end.
 * Callers poll ChkFadeCurrent or m_SceneFadeState to know when a transition is done, and call
 * SceneFadeClear to reset it. Start must resolve the child objects by name before any of this
 * works; until then every animation reference is null.
 */
using UnityEngine;

//--------------------------------------------------------
//  フェードManager
//--------------------------------------------------------
public class SceneFadeManager : Singleton<SceneFadeManager> {
	/// <summary>
	/// Values for m_SceneFadeState. IN and OUT are set by SceneFadeIn and SceneFadeOut. Update
	/// turns them into IN_FINISH and OUT_FINISH. NONE is restored only by SceneFadeClear.
	/// </summary>
	public const int SCENE_FADE_NONE			= 0;
	public const int SCENE_FADE_IN				= 1;
	public const int SCENE_FADE_IN_FINISH		= 2;
	public const int SCENE_FADE_OUT				= 3;
	public const int SCENE_FADE_OUT_FINISH		= 4;

	//タグ種別
	public const int DIALOG_TEXT_PANEL = 0;
	public const int DIALOG_TEXT_BATTLE2 = 1;
	public const int DIALOG_TEXT_BATTLE3 = 2;
	public const int DIALOG_TEXT_NORMALSKILL1 = 3;	//通常スキルワザ
	public const int DIALOG_TEXT_NORMALSKILL2 = 4;
	public const int DIALOG_TEXT_NORMALSKILL3 = 5;
	public const int DIALOG_TEXT_LIMITTIME = 6;
	public const int DIALOG_TEXT_ENEMYATTACK1 = 7;	//攻撃相手
	public const int DIALOG_TEXT_ENEMYATTACK2 = 8;
	public const int DIALOG_TEXT_SIXELEMENTS1 = 9;	//相性
	public const int DIALOG_TEXT_SIXELEMENTS2 = 10;
	public const int DIALOG_TEXT_RETRY = 11;
	public const int DIALOG_TEXT_EVOLVEQUEST1 = 12;
	public const int DIALOG_TEXT_EVOLVEQUEST2 = 13;
	public const int DIALOG_TEXT_BOOST = 14;
	public const int DIALOG_TEXT_SKILLCHECK = 15;
	public const int DIALOG_TEXT_PASSIVESKIL1 = 16;
	public const int DIALOG_TEXT_PASSIVESKILL2 = 17;
	public const int DIALOG_TEXT_ACTIVESKILL1 = 18;
	public const int DIALOG_TEXT_ACTIVESKILL2 = 19;
	public const int DIALOG_TEXT_ACTIVESKILL3 = 20;
	public const int DIALOG_TEXT_FIRSTATTACK1 = 21;
	public const int DIALOG_TEXT_FIRSTATTACK2 = 22;
	public const int DIALOG_TEXT_BACKATTACK1 = 23;
	public const int DIALOG_TEXT_BACKATTACK2 = 24;
	public const int DIALOG_TEXT_PARTYORGANIZE = 25;
	public const int DIALOG_TEXT_BUILDPARTNER = 26;
	public const int DIALOG_TEXT_EVOLVE1 = 27;
	public const int DIALOG_TEXT_EVOLVE2 = 28;
	public const int DIALOG_TEXT_FAVORITE = 29;
	public const int DIALOG_TEXT_YOURID = 30;
	public const int DIALOG_TEXT_APPDELETE = 31;
	public const int DIALOG_TEXT_PLUSUNIT1 = 32;
	public const int DIALOG_TEXT_PLUSUNIT2 = 33;
	public const int DIALOG_TEXT_PANELRECAP1 = 34;
	public const int DIALOG_TEXT_PANELRECAP2 = 35;
	public const int DIALOG_TEXT_SKILLRECAP1 = 36;
	public const int DIALOG_TEXT_SKILLRECAP2 = 37;
	public const int DIALOG_TEXT_SKILLRECAP3 = 38;
	public const int DIALOG_TEXT_PREMIUMFRIEND = 39;
	public const int DIALOG_TEXT_CASINO = 40;
	public const int DIALOG_TEXT_VIPAREA = 41;
	public const int DIALOG_TEXT_GUERRILLABOSS1 = 42;
	public const int DIALOG_TEXT_GUERRILLABOSS2 = 43;
	public const int DIALOG_TEXT_COUNTDOWNSKIP = 44;
	/// <summary>
	/// Exclusive upper bound passed to Random.Range in SetTipsText, so it must equal the number of
	/// tip constants above. Adding a tip needs a new constant, a larger MAX and a matching case in
	/// SetTipsText, or the new index will never be picked.
	/// </summary>
	public const int DIALOG_TEXT_MAX = 45;

	/// <summary>
	/// Names of the title and message child nodes, looked up under the busy dialog in Start.
	/// </summary>
	private const string DLG_BUSY_MSG   = "Message";
	private const string DLG_BUSY_TITLE = "Title";

	/// <summary>
	/// Found by name in Start. It is only ever switched off, through DisableSceneInitialMask.
	/// </summary>
	public GameObject m_SceneFadeInitialMask = null;		//起動直後の遷移用マスク
	public GameObject m_SceneFadeObject = null;				//フェードObject
	public AnimationClipFadeTop m_SceneFadeAnimTop = null;	//フェード用AnimationClip
	public int m_SceneFadeCount = 0;						//フェード時間の時間

	/// <summary>
	/// The loading frame object. The bar and percent references below are resolved in Start only
	/// when this object is found; otherwise they stay null and the progress display is skipped.
	/// </summary>
	public GameObject m_SceneFadeLoadAssetBundleObject = null;			//AssetBundleローディング枠Object
	public AnimationClipFadeTop m_SceneFadeLoadAssetBundleAnimTop = null;	
	public UIFilledSprite m_SceneFadeLoadAssetBundleBarMain = null;				//ローディングプログレスバー
	public GameObject m_SceneFadeLoadAssetBundlePercent = null;			//ローディングの割合

	/// <summary>
	/// Resolved in Start and set back to null in OnDestroy. Update switches the Tips object on and
	/// off every frame.
	/// </summary>
	private GameObject m_SceneDialogTips = null;		//Tips
	private GameObject m_SceneDialogBusy = null;
	private GameObject m_SceneDialogBusyTitle = null;
	private GameObject m_SceneDialogBusyMsg = null;

	/// <summary>
	/// Public, so other code can read or overwrite it directly. Only the constants above are
	/// expected here; ChkFadeCurrent logs an error for any other value.
	/// </summary>
	public int m_SceneFadeState = 0;


	/// <summary>
	/// Nothing beyond the base singleton setup happens here; child lookups wait until Start.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start () 
	{
		// Base setup runs first; every reference below is then found by child node name under this
		// object.
		base.Start();

		//起動直後の遷移用マスク
		m_SceneFadeInitialMask = UnityUtil.GetChildNode(this.gameObject,"SceneInitialMask");

		//SceneFadeManager
		m_SceneFadeObject = UnityUtil.GetChildNode(this.gameObject,"SceneFadeManager");

		// An AnimationClipFadeTop already on the fade object is reused, and one is added only if
		// none exists, so the fade methods can rely on it whenever the object itself exists.
		if(m_SceneFadeObject != null)
		{
			m_SceneFadeAnimTop = m_SceneFadeObject.GetComponent<AnimationClipFadeTop>();
			if(m_SceneFadeAnimTop == null)
			{
				m_SceneFadeAnimTop = m_SceneFadeObject.AddComponent<AnimationClipFadeTop>();
			}
		}
		else
		{
			// With no fade object, m_SceneFadeAnimTop stays null. Update then logs an error and
			// returns every frame, so no fade state ever reaches a FINISH value.
			Debug.LogError("SceneFadeManager None!");
		}

		// The tip starts hidden; from here on Update decides its visibility each frame.
		m_SceneDialogTips = UnityUtil.GetChildNode(this.gameObject, "Tips" );
		UnityUtil.SetObjectEnabled( m_SceneDialogTips, false);

		//-------------------------------------------------
		// 処理中ダイアログ生成
		//-------------------------------------------------
		{
			// The busy dialog starts hidden. Its title and message labels are forced to white once
			// here; their text is set later through SetProgressDlgMsg.
			m_SceneDialogBusy = UnityUtil.GetChildNode(this.gameObject, "DialogProgressBusyFade" );
			UnityUtil.SetObjectEnabled( m_SceneDialogBusy, false);

			m_SceneDialogBusyMsg = UnityUtil.GetChildNode(m_SceneDialogBusy, DLG_BUSY_MSG );
			UnityUtil.SetUILabelColor( m_SceneDialogBusyMsg, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE) );
			m_SceneDialogBusyTitle = UnityUtil.GetChildNode(m_SceneDialogBusy, DLG_BUSY_TITLE );
			UnityUtil.SetUILabelColor( m_SceneDialogBusyTitle, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE) );
		}


		//AssetBundleローディング枠
		m_SceneFadeLoadAssetBundleObject = UnityUtil.GetChildNode(this.gameObject,"LoadAssetBundle");

		// The loading frame gets the same reuse-or-add treatment as the main fade, plus a
		// SetupAnimationClipFade call on both paths.
		if(m_SceneFadeLoadAssetBundleObject != null)
		{
			m_SceneFadeLoadAssetBundleAnimTop = m_SceneFadeLoadAssetBundleObject.GetComponent<AnimationClipFadeTop>();
			if(m_SceneFadeLoadAssetBundleAnimTop == null)
			{
				m_SceneFadeLoadAssetBundleAnimTop = m_SceneFadeLoadAssetBundleObject.AddComponent<AnimationClipFadeTop>();
				if(m_SceneFadeLoadAssetBundleAnimTop != null)
				{
					m_SceneFadeLoadAssetBundleAnimTop.SetupAnimationClipFade();
				}
			}
			else
			{
				m_SceneFadeLoadAssetBundleAnimTop.SetupAnimationClipFade();
			}

			//ローディングプログレスバー
			GameObject l_Object = UnityUtil.GetChildNode(this.gameObject,"BarMain");
			// BarMain is searched from this object's root rather than under LoadAssetBundle. If it
			// is missing, or has no UIFilledSprite, the bar stays null and only the percent label
			// updates.
			if(l_Object != null)
			{
				m_SceneFadeLoadAssetBundleBarMain = l_Object.GetComponent<UIFilledSprite>();
			}

			//ローディングの割合
			m_SceneFadeLoadAssetBundlePercent = UnityUtil.GetChildNode(this.gameObject,"LoadMsg");
		}
		else
		{
			Debug.LogError("LoadAssetBundle None!");
		}
	}

	/// <summary>
	/// Copies the current request progress into the loading frame each frame. It does nothing when
	/// no AssetBundleManager exists or the frame object is inactive.
	/// </summary>
	public void UpdateAssetBundleLoading()
	{
		if(Singleton<AssetBundleManager>.Instance == null)
		{
			return;
		}

		if(!UnityUtil.ChkObjectEnabled(m_SceneFadeLoadAssetBundleObject))
		{
			return;
		}

		// Read as a fraction; the label and bar below both assume a 0 to 1 range.
		float l_Progress = Singleton<AssetBundleManager>.Instance.GetLoadingProgressFromRequest();

		if(m_SceneFadeLoadAssetBundlePercent != null)
		{
			// The cast truncates: a progress of 0.456 gives 45.6, shown as "45%", and 0.999 shows
			// "99%" rather than rounding up.
			UnityUtil.SetUILabelValue(m_SceneFadeLoadAssetBundlePercent,(int)(l_Progress * 100) + "%");
		}
		if(m_SceneFadeLoadAssetBundleBarMain != null)
		{
			// A fill of 0.456 draws the bar 45.6 percent full; unlike the label, it is not
			// truncated.
			m_SceneFadeLoadAssetBundleBarMain.fillAmount = l_Progress;
		}
	}

	/// <summary>
	/// Drops the private references to scene objects once the base singleton teardown has run.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_SceneDialogTips = null;
		m_SceneDialogBusy = null;
		m_SceneDialogBusyMsg = null;
		m_SceneDialogBusyTitle = null;
	}

	// Update is called once per frame
	public void Update () 
	{
		// The tip is visible only while the loading frame is active and the busy dialog is not.
		// For example, frame active with busy dialog hidden shows the tip; busy dialog shown, or
		// frame inactive, hides it.
		if( m_SceneFadeLoadAssetBundleAnimTop != null
		&&  UnityUtil.ChkObjectEnabled(m_SceneFadeLoadAssetBundleAnimTop.gameObject ) )
		{
			if( UnityUtil.ChkObjectEnabled( m_SceneDialogBusy ) )
			{
				UnityUtil.SetObjectEnabled( m_SceneDialogTips, false );
			}
			else
			{
				UnityUtil.SetObjectEnabled( m_SceneDialogTips, true );
			}
		}
		else
		{
			UnityUtil.SetObjectEnabled( m_SceneDialogTips, false);
		}

		//---------------------------------
		// 設定画面から TIPS OFF が選ばれたら強制的に消す
		//---------------------------------
		if( Singleton<LocalSaveManager>.Instance != null
		 && Singleton<LocalSaveManager>.Instance.LoadFuncOption() != null )
		{
			// An option value of 1 hides the tip again after the step above, so this setting
			// overrides it every frame.
			if( Singleton<LocalSaveManager>.Instance.LoadFuncOption().m_OptionTIPS == 1 )
			{
				UnityUtil.SetObjectEnabled( m_SceneDialogTips, false );
			}
		}

		// Both animations must exist. If either is null, neither is advanced, progress is not
		// refreshed and the state is never promoted.
		if(m_SceneFadeAnimTop == null || m_SceneFadeLoadAssetBundleAnimTop == null)
		{
			Debug.LogError("FadeObject None!!!!!!!!");
			return;
		}

		// Both animations advance before the finish checks below, so a fade that ends this frame
		// is seen as finished in this same frame.
		m_SceneFadeAnimTop.AnimationUpdate();
		m_SceneFadeLoadAssetBundleAnimTop.AnimationUpdate();

		UpdateAssetBundleLoading();

		// The main fade must be done. The loading frame must also be done, but only while its
		// object is active; an inactive frame does not hold up the transition.
		if(!m_SceneFadeAnimTop.FadeFinishCheck())
		{
			return;
		}

		if(UnityUtil.ChkObjectEnabled(m_SceneFadeLoadAssetBundleObject) && !m_SceneFadeLoadAssetBundleAnimTop.FadeFinishCheck())
		{
			return;
		}

		// Only the two in-progress values are promoted. The checks run one after the other, but IN
		// becomes IN_FINISH, not OUT, so one frame never passes through both.
		if(m_SceneFadeState == SCENE_FADE_IN)
		{
			m_SceneFadeState = SCENE_FADE_IN_FINISH;
		}
		if(m_SceneFadeState == SCENE_FADE_OUT)
		{
			m_SceneFadeState = SCENE_FADE_OUT_FINISH;
		}
	}

	//----------------------------------------------------------
	//フェードシーケンス クリア
	//----------------------------------------------------------
	public void SceneFadeClear()
	{
		// Resets the sequence so ChkFadeCurrent reports false. An OUT_FINISH state stays "current"
		// until this or SceneFadeIn is called.
		m_SceneFadeState = SCENE_FADE_NONE;
	}

	//----------------------------------------------------------
	//フェードシーケンス イン
	//----------------------------------------------------------
	public void SceneFadeIn()
	{
		// Without the main animation, the state, the loading frame and the sound are all left
		// untouched.
		if(m_SceneFadeAnimTop == null)
		{
			return;
		}

		m_SceneFadeAnimTop.AnimationObjectActive();
		// Trigger with both flags false; SceneFadeOut passes true as the first flag instead.
		m_SceneFadeAnimTop.AnimationTriger(false, false);
		
		m_SceneFadeState = SCENE_FADE_IN;

		//AssetBundleローディング枠処理
		if(m_SceneFadeLoadAssetBundleAnimTop != null 
		   && UnityUtil.ChkObjectEnabled(m_SceneFadeLoadAssetBundleAnimTop.gameObject))
		{
			// The loading frame fades in with the main fade only if it is already active, so a
			// fade-in never makes the frame appear.
			m_SceneFadeLoadAssetBundleAnimTop.AnimationObjectActive();
			m_SceneFadeLoadAssetBundleAnimTop.AnimationTriger(false, false);
		}
		
		//SE再生
		SoundUtil.PlaySE(SEID.SE_SHUTTER_OPEN);
	}
	
	//----------------------------------------------------------
	//即時終了
	//----------------------------------------------------------
	public void SceneFadeInFixFinish()
	{
		// Passes true as the second flag to both animations, and sets IN_FINISH directly instead
		// of waiting for Update. No sound plays and the loading frame's active state is not
		// checked.
		if(m_SceneFadeAnimTop != null)
		{
			m_SceneFadeAnimTop.AnimationTriger(false, true);
		}

		//AssetBundleローディング枠処理
		if(m_SceneFadeLoadAssetBundleAnimTop != null)
		{
			m_SceneFadeLoadAssetBundleAnimTop.AnimationTriger(false, true);
		}

		// Set even when both animations are null, so callers always see the fade-in as finished.
		m_SceneFadeState = SCENE_FADE_IN_FINISH;
	}

	//----------------------------------------------------------
	//フェードシーケンス アウト
	//----------------------------------------------------------
	public void SceneFadeOut()
	{
		//MainFade
		if(m_SceneFadeAnimTop != null)
		{
			// Only the main fade is activated before being triggered.
			m_SceneFadeAnimTop.AnimationObjectActive();
			m_SceneFadeAnimTop.AnimationTriger(true, false);
		}
		
		//AssetBundleローディング枠処理
		if(m_SceneFadeLoadAssetBundleAnimTop != null)
		{
			// The loading frame is triggered whether or not its object is active, and
			// AnimationObjectActive is not called for it.
			m_SceneFadeLoadAssetBundleAnimTop.AnimationTriger(true, false);
		}

		// Unlike SceneFadeIn, the state and sound do not depend on the main animation existing. If
		// it is null, though, Update never promotes OUT to OUT_FINISH.
		m_SceneFadeState = SCENE_FADE_OUT;

		//SE再生
		SoundUtil.PlaySE(SEID.SE_SHUTTER_CLOSE);
	}
	
	//----------------------------------------------------------
	//フェードシーケンス開始かチェック
	//----------------------------------------------------------
	public bool ChkFadeCurrent()
	{
		// True while a fade is running and after a fade-out ends; false when idle or after a
		// fade-in ends. A finished fade-out therefore still counts as current until SceneFadeClear
		// or SceneFadeIn is called.
		switch(m_SceneFadeState)
		{
		case SCENE_FADE_NONE:					//なにもなし
			return false;

		case SCENE_FADE_IN:						//イン中
			return true;

		case SCENE_FADE_IN_FINISH:				//イン終了
			return false;

		case SCENE_FADE_OUT:					//アウト中
			return true;

		case SCENE_FADE_OUT_FINISH:				//アウト終了
			return true;

		default:
			// Any value outside the five constants logs an error and falls through to false.
			Debug.LogError("Fade Seq Error!");
			break;
		}

		return false;
	}
	
	//----------------------------------------------------------
	// 起動直後の遷移用マスクのアティブを落とす
	//----------------------------------------------------------
	public void DisableSceneInitialMask()
	{
		// A missing or already inactive mask makes this a no-op, so it can be called any number of
		// times.
		if(m_SceneFadeInitialMask == null)
		{
			return;
		}

		if(!UnityUtil.ChkObjectEnabled(m_SceneFadeInitialMask))
		{
			return;
		}

		UnityUtil.SetObjectEnabled(m_SceneFadeInitialMask, false);
	}

	/// <summary>
	/// Returns the object itself, so callers can show or hide it. Showing it also hides the tip,
	/// through Update.
	/// </summary>
	public GameObject	GetDialogProgressBusy()
	{
		return m_SceneDialogBusy;
	}

	/// <summary>
	/// Only the dialog object is checked for null; the title and message are written even while the
	/// dialog is hidden.
	/// </summary>
	public void SetProgressDlgMsg( string title, string text)
	{
		if( m_SceneDialogBusy == null )
		{
			return;
		}

		UnityUtil.SetUILabelValue( m_SceneDialogBusyTitle, title );
		UnityUtil.SetUILabelValue( m_SceneDialogBusyMsg, text );
	}


	//----------------------------------------------------------
	//AssetBundleローディング枠
	//----------------------------------------------------------
	//ローディング表示中フラグ
	public void SceneLoadAssetBundleActive()
	{
		// No-op if the frame animation is missing or its object is already active. A second call
		// while loading is showing therefore keeps the current tip instead of picking a new one.
		if(m_SceneFadeLoadAssetBundleAnimTop == null)
		{
			return;
		}
		if(UnityUtil.ChkObjectEnabled(m_SceneFadeLoadAssetBundleAnimTop.gameObject))
		{
			return;
		}
		
		//ローディング枠用ANIMATION起動準備
		m_SceneFadeLoadAssetBundleAnimTop.AnimationObjectActive();
		// Same trigger flags as SceneFadeOut.
		m_SceneFadeLoadAssetBundleAnimTop.AnimationTriger(true, false);

		SetTipsText();
	}

	//TIPSﾃｷﾄｰﾝｾｯﾄ
	void SetTipsText()
	{
		// The integer overload excludes the upper bound, so the value is 0 to 44. Every value has
		// a case below, and index n reads the TIPS entry numbered n+1: 0 reads TIPS_001, 44 reads
		// TIPS_045.
		int l_iSelect = UnityEngine.Random.Range( 0, DIALOG_TEXT_MAX);
		string l_TitleText = string.Empty;
		string l_DetailText = string.Empty;

		switch(l_iSelect)
		{
		case DIALOG_TEXT_PANEL:	//パネル撮影
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_001_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_001_DETAIL");
			break;
		case DIALOG_TEXT_BATTLE2:	//2ターン目
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_002_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_002_DETAIL");
			break;
		case DIALOG_TEXT_BATTLE3:	//残りカウント
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_003_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_003_DETAIL");
			break;
		case DIALOG_TEXT_NORMALSKILL1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_004_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_004_DETAIL");
			break;
		case DIALOG_TEXT_NORMALSKILL2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_005_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_005_DETAIL");
			break;
		case DIALOG_TEXT_NORMALSKILL3:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_006_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_006_DETAIL");
			break;
		case DIALOG_TEXT_LIMITTIME:	//制限時間の時のメッセージ
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_007_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_007_DETAIL");
			break;
		case DIALOG_TEXT_ENEMYATTACK1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_008_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_008_DETAIL");
			break;
		case DIALOG_TEXT_ENEMYATTACK2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_009_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_009_DETAIL");
			break;
		case DIALOG_TEXT_SIXELEMENTS1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_010_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_010_DETAIL");
			break;
		case DIALOG_TEXT_SIXELEMENTS2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_011_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_011_DETAIL");
			break;
		case DIALOG_TEXT_RETRY:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_012_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_012_DETAIL");
			break;
		case DIALOG_TEXT_EVOLVEQUEST1:	//流雲参加条件
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_013_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_013_DETAIL");
			break;
		case DIALOG_TEXT_EVOLVEQUEST2:	//流雲
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_014_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_014_DETAIL");
			break;
		case DIALOG_TEXT_BOOST:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_015_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_015_DETAIL");
			break;
		case DIALOG_TEXT_SKILLCHECK:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_016_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_016_DETAIL");
			break;
		case DIALOG_TEXT_PASSIVESKIL1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_017_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_017_DETAIL");
			break;
		case DIALOG_TEXT_PASSIVESKILL2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_018_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_018_DETAIL");
			break;
		case DIALOG_TEXT_ACTIVESKILL1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_019_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_019_DETAIL");
			break;
		case DIALOG_TEXT_ACTIVESKILL2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_020_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_020_DETAIL");
			break;
		case DIALOG_TEXT_ACTIVESKILL3:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_021_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_021_DETAIL");
			break;
		case DIALOG_TEXT_FIRSTATTACK1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_022_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_022_DETAIL");
			break;
		case DIALOG_TEXT_FIRSTATTACK2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_023_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_023_DETAIL");
			break;
		case DIALOG_TEXT_BACKATTACK1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_024_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_024_DETAIL");
			break;
		case DIALOG_TEXT_BACKATTACK2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_025_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_025_DETAIL");
			break;
		case DIALOG_TEXT_PARTYORGANIZE:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_026_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_026_DETAIL");
			break;
		case DIALOG_TEXT_BUILDPARTNER:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_027_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_027_DETAIL");
			break;
		case DIALOG_TEXT_EVOLVE1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_028_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_028_DETAIL");
			break;
		case DIALOG_TEXT_EVOLVE2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_029_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_029_DETAIL");
			break;
		case DIALOG_TEXT_FAVORITE:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_030_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_030_DETAIL");
			break;
		case DIALOG_TEXT_YOURID:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_031_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_031_DETAIL");
			break;
		case DIALOG_TEXT_APPDELETE:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_032_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_032_DETAIL");
			break;
		case DIALOG_TEXT_PLUSUNIT1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_033_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_033_DETAIL");
			break;
		case DIALOG_TEXT_PLUSUNIT2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_034_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_034_DETAIL");
			break;
		case DIALOG_TEXT_PANELRECAP1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_035_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_035_DETAIL");
			break;
		case DIALOG_TEXT_PANELRECAP2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_036_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_036_DETAIL");
			break;
		case DIALOG_TEXT_SKILLRECAP1:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_037_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_037_DETAIL");
			break;
		case DIALOG_TEXT_SKILLRECAP2:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_038_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_038_DETAIL");
			break;
		case DIALOG_TEXT_SKILLRECAP3:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_039_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_039_DETAIL");
			break;
		case DIALOG_TEXT_PREMIUMFRIEND:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_040_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_040_DETAIL");
			break;
		case DIALOG_TEXT_CASINO:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_041_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_041_DETAIL");
			break;
		case DIALOG_TEXT_VIPAREA:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_042_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_042_DETAIL");
			break;
		case DIALOG_TEXT_GUERRILLABOSS1:	//対人型
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_043_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_043_DETAIL");
			break;
		case DIALOG_TEXT_GUERRILLABOSS2:	//聖戦型
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_044_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_044_DETAIL");
			break;
		case DIALOG_TEXT_COUNTDOWNSKIP:
			l_TitleText = Singleton<GameTextManager>.Instance.GetText("TIPS_045_TITLE");
			l_DetailText = Singleton<GameTextManager>.Instance.GetText("TIPS_045_DETAIL");
			break;
		}

		// The label nodes are found by name on each call, and both labels are written even if the
		// text lookups return nothing.
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject,"TipsText"),l_DetailText);
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject,"TipsTitle"),l_TitleText);
	}
}
