/*
 * Drives the achievement link button on the quest select top screen. Start gets or adds the
 * AnimationClipFadeTop component and finds the button and the clear count mark. Update advances
 * the fade animation each frame and requests the achievement list sequence when the button is
 * released. AchievementLinkFadeIn and AchievementLinkFadeOut toggle m_AnimationFadeIn so that
 * repeated calls do nothing, and fade-in also refreshes the clear count.
 */
using UnityEngine;

/*
	メインメニュー：アチーブメントリンクパーツ

	quest_select_top内に構築されているアチーブメントリンクパーツの処理。
	「実績」ボタンを押した際に、遷移する、など。
*/
public class MainMenuFixAchievementLink : MonoBehaviour
{
	private const int LINKER_BTN = 0;
	private const int LINKER_CLEAR_ROOT = 1;
	private const int LINKER_CLEAR_NUM = 2;
	private const int LINKER_MAX = 3;

	/// <summary>
	/// Starts true, so AchievementLinkFadeIn does nothing until AchievementLinkFadeOut has run
	/// once.
	/// </summary>
	private bool m_AnimationFadeIn = true;
	private AnimationClipFadeTop m_AnimationClipFadeTop = null;

	GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
		
	// Use this for initialization
	protected virtual void Start()
	{
		//アニメーション用コンポーネント入手
		m_AnimationClipFadeTop = gameObject.GetComponent<AnimationClipFadeTop>();
		if( m_AnimationClipFadeTop == null )
		{
			m_AnimationClipFadeTop = gameObject.AddComponent<AnimationClipFadeTop>();
		}

		m_LinkerObject[LINKER_BTN] = UnityUtil.GetChildNode(gameObject, "AchievementLinkCollide");
		m_LinkerObject[LINKER_CLEAR_ROOT] = UnityUtil.GetChildNode(m_LinkerObject[LINKER_BTN], "CountMark");
		m_LinkerObject[LINKER_CLEAR_NUM] = UnityUtil.GetChildNode(m_LinkerObject[LINKER_BTN], "CountMarkNum");
	}
	
	// Update is called once per frame
	public void Update()
	{
		if( m_AnimationClipFadeTop != null )
		{
			m_AnimationClipFadeTop.AnimationUpdate();
		}

		// The Unity object truth test on Instance skips input handling while the input manager
		// does not exist.
		if( Input2DManager.Instance && 
			Input2DManager.Instance.m_TouchObjectRelease != null && 
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger  )
		{
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BTN] )
			{
				//実績リスト
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_QUEST_SELECT_ACHIEVEMENT_LIST );
				
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			return;
		}
	}
	
	public void AchievementLinkFadeIn()
	{
		if( m_AnimationFadeIn )
		{
			//既に起動している
			return;
		}
		m_AnimationFadeIn = true;

		if( m_AnimationClipFadeTop != null )
		{
			m_AnimationClipFadeTop.AnimationObjectActive();
			m_AnimationClipFadeTop.AnimationTriger( true );
		}

		//クリア件数の反映
		if(m_LinkerObject[LINKER_CLEAR_ROOT] != null)
		{
			// The mark is hidden first and shown only for a count above zero, so a count of 0
			// leaves no mark and the label is not touched.
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_CLEAR_ROOT], false);
			
			int clear_ct = MasterDataUtil.GetAchievementCt_Clear(0);
			if(clear_ct > 0)
			{
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_CLEAR_ROOT], true);
				UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_CLEAR_NUM], clear_ct);
			}
		}
	}
	
	public void AchievementLinkFadeOut()
	{
		if( !m_AnimationFadeIn )
		{
			//既に終了しています
			return;
		}
		m_AnimationFadeIn = false;

		if( m_AnimationClipFadeTop != null )
		{
			m_AnimationClipFadeTop.AnimationTriger( false );
		}
	}
}
