/*
 * Tracks a player's position in one group's ordered list of tutorial steps, where each step can
 * name other steps to branch to. Steps are added with AddStepParam and branches are wired with
 * SetIrregularNextStep; SetGroupActive(true) then resets the three cursor indices so that index 0
 * is pending. The caller cycles GetStepNext, SetStepNext(), GetStepNow and SetStepFinish.
 * SetStepFinish picks the next index, or flags the group finished if the finished step is the last
 * in the list. When the current index equals the finished index, the current step counts as done
 * and only the pending step is served.
 */
using UnityEngine;

public class TutorialStepParam {
	/// <summary>
	/// Bit values meant for m_StepStatus; nothing in this class reads that field.
	/// </summary>
	public const uint BF_NONE = 1 << 0;	// 処理が呼び出されてなにもしない
	public const uint BF_SAVE = 1 << 1;	// セーブを行う

	public TUTORIAL_STEP			m_Step;
	public uint						m_StepStatus;

	/// <summary>
	/// STEP_MAX means no branch; AddStepParam sets both fields to it.
	/// </summary>
	public TUTORIAL_STEP			m_IrregularNextStep_OK;		// 異常系のコースで正常系の扱いにする（必ず成功させて次に移行するとき）
	public TUTORIAL_STEP			m_IrregularNextStep_NG;		// 異常系のコースの扱いにする

	public TutorialStepParam()
	{
	}
}

public class TutorialGroup {
	public TUTORIAL_GROUP	m_GroupID;						// グループ名
	public uint				m_GroupPriority;				// グループプライオリティ（優先度を持つグループは先に行わないといけないらしいのでプライオリティで優先順位を付けておく）
	public bool				m_GroupActive;					// グループがアクティブになったか（true：グループがアクティブになった時）
	public bool				m_GroupFinish;					// グループが終わったか（true：グループが終わった時）

	TemplateList<TutorialStepParam>		m_StepParamList = new TemplateList<TutorialStepParam>();
	/// <summary>
	/// All three indices use -1 for none.
	/// </summary>
	int								m_StepParamAccess = -1;		// 現在処理中のStepParam
	int								m_StepParamAccessNext = -1;	// 次に処理するStepParam
	int								m_StepParamFinish = -1;		// StepParam終了チェック用

	private TutorialGroup() {}
	public TutorialGroup( TUTORIAL_GROUP eStepGroupID, uint unPriority )
	{
		m_GroupID = eStepGroupID;
		m_GroupPriority = unPriority;
	}

	/// <summary>
	/// Always returns true, and duplicate steps are accepted. The lookups in SetStepFinish and both
	/// SetStepNext overloads stop at the first match, while SetIrregularNextStep keeps the last
	/// match.
	/// </summary>
	public bool AddStepParam( TUTORIAL_STEP eStep, uint unStepBF )
	{
		TutorialStepParam sStepParam = new TutorialStepParam();

		sStepParam.m_Step = eStep;
		sStepParam.m_StepStatus = unStepBF;
		sStepParam.m_IrregularNextStep_OK = TUTORIAL_STEP.STEP_MAX;
		sStepParam.m_IrregularNextStep_NG = TUTORIAL_STEP.STEP_MAX;
		m_StepParamList.Add( sStepParam );

		return true;
	}

	// 現在のステップを所得
	//-------------------------------------------------
	public TutorialStepParam GetStepNow()
	{
		// ステップが終わってたら次のステップの所得に移行するので何もしない
		if( m_StepParamFinish == m_StepParamAccess )
		{
			return null;
		}

		// Returns null until a step has been made current, and for any index outside the list.
		int iAccess = m_StepParamAccess;
		if( iAccess < 0 || iAccess >= m_StepParamList.m_BufferSize )
		{
			return null;
		}	

		return m_StepParamList[ iAccess ];
	}

	// 次のステップを所得
	//-------------------------------------------------
	public TutorialStepParam GetStepNext()
	{
		// ステップが終わってたら次のステップを所得する
		if( m_StepParamFinish != m_StepParamAccess )
		{
			return null;
		}

		// Set to 0 by activation or chosen by SetStepFinish, and cleared to -1 by both SetStepNext
		// overloads, so this returns null until the next finish.
		int iAccess = m_StepParamAccessNext;
		if( iAccess < 0 || iAccess >= m_StepParamList.m_BufferSize )
		{
			return null;
		}

		return m_StepParamList[ iAccess ];
	}

	// ステップが終わった
	//-------------------------------------------------
	// bSuccess 次に移行するときにIrregularCase（異常系）で移行するか？
	//			true：異常系のコースで正常系の扱いにする（必ず成功させて次に移行するとき）
	//			false：異常系のコースの扱いにする
	public void SetStepFinish( bool bSuccess )
	{
		// Example: with 3 steps, finishing index 2 gives 2 + 1 >= 3, so the group ends and the
		// next index stays -1, making GetStepNext return null.
		m_StepParamFinish = m_StepParamAccess;
		if( m_StepParamFinish + 1 >= m_StepParamList.m_BufferSize )
		{
			// グループが終わったことにする
			SetGroupFinish( true );
			return;
		}

		if( bSuccess )
		{
			// OKなら正しいコースに沿って移行する
			if( m_StepParamList[ m_StepParamFinish ] != null &&
				m_StepParamList[ m_StepParamFinish ].m_IrregularNextStep_OK != TUTORIAL_STEP.STEP_MAX )
			{
				// The branch target is found by its step value, so the first index holding that
				// step is used.
				TUTORIAL_STEP eNextStep = m_StepParamList[ m_StepParamFinish ].m_IrregularNextStep_OK;
				for( int i = 0; i < m_StepParamList.m_BufferSize; i ++ )
				{
					if( m_StepParamList[ i ].m_Step != eNextStep )
					{
						continue;
					}
				
					// 見つけた
					m_StepParamAccessNext = i;
					return;
				}

				// 該当なしで正規のコースを継続する
				Debug.LogError( "IrregularNextStep OK Case Error! - " + m_StepParamList[ m_StepParamFinish ].m_Step + " , " + m_StepParamList[ m_StepParamFinish ].m_IrregularNextStep_OK );
				// Unknown target: fall back to the following index in list order.
				m_StepParamAccessNext = m_StepParamAccess + 1;
				return;
			}
			else
			{
				// IrregularCaseの指定がなかったのでそのまま正規のコースを継続する
				m_StepParamAccessNext = m_StepParamAccess + 1;
				return;
			}
		}
		else
		{
			// NGなら異常系のコースに移行する
			if( m_StepParamList[ m_StepParamFinish ] != null &&
				m_StepParamList[ m_StepParamFinish ].m_IrregularNextStep_NG != TUTORIAL_STEP.STEP_MAX )
			{
				TUTORIAL_STEP eNextStep = m_StepParamList[ m_StepParamFinish ].m_IrregularNextStep_NG;
				for( int i = 0; i < m_StepParamList.m_BufferSize; i ++ )
				{
					if( m_StepParamList[ i ].m_Step != eNextStep )
					{
						continue;
					}
				
					// 見つけた
					m_StepParamAccessNext = i;
					return;
				}

				// 該当なしで正規のコースを継続する
				Debug.LogError( "IrregularNextStep NG Case Error! - " + m_StepParamList[ m_StepParamFinish ].m_Step + " , " + m_StepParamList[ m_StepParamFinish ].m_IrregularNextStep_NG );
				m_StepParamAccessNext = m_StepParamAccess + 1;
				return;
			}
			else
			{
				// IrregularCaseの指定がなかったのでそのまま正規のコースを継続する
				Debug.LogError( "IrregularNextStep NG Case Error! - " + m_StepParamList[ m_StepParamFinish ].m_Step );
				// A failure without an NG branch is logged but still advances in list order.
				m_StepParamAccessNext = m_StepParamAccess + 1;
				return;
			}
		}
	}

	//-------------------------------------------------
	// グループ内の次のステップを指定する
	public bool SetStepNext( TUTORIAL_STEP eStep )
	{
		// Jumps straight to a step without needing a finish. The finished index is untouched, so
		// if it happens to equal the found index, GetStepNow returns null.
		int i = 0;
		for( i = 0; i < m_StepParamList.m_BufferSize; i ++ )
		{
			if( m_StepParamList[ i ].m_Step != eStep )
			{
				continue;
			}
				
			// 見つけた
			m_StepParamAccess = i;
			m_StepParamAccessNext = -1;
			return true;
		}

		// 該当なし
		Debug.LogError( "Step Next Error! - " + eStep );
		return false;
	}

	// 次のステップへ
	//-------------------------------------------------
	public void SetStepNext()
	{
		// Reached when nothing is pending, for example when this is called twice after one finish;
		// the group restarts at index 0.
		if( m_StepParamAccessNext < 0 )
		{
			// エラー
			Debug.LogError( "Step Next Error!" );
			m_StepParamAccess = 0;
			m_StepParamAccessNext = -1;
			return;
		}

		m_StepParamAccess = m_StepParamAccessNext;
		// Clearing the pending index stops one finish from advancing twice.
		m_StepParamAccessNext = -1;

	}

	// グループの終了フラグ
	//-------------------------------------------------
	public void SetGroupFinish( bool bFinish )
	{
		m_GroupFinish = bFinish;
	}

	/// <summary>
	/// Only activation resets the cursors; deactivating leaves them as they are.
	/// </summary>
	public void SetGroupActive( bool bActive )
	{
		m_GroupActive = bActive;

		// アクティブ状態になったらステップ情報を初期化
		if( m_GroupActive )
		{
			m_StepParamAccess = -1;
			m_StepParamAccessNext = 0;
			m_StepParamFinish = -1;
		}
	}

	/// <summary>
	/// The OK and NG targets may be the same step, but neither may be the base step.
	/// </summary>
	public bool SetIrregularNextStep( TUTORIAL_STEP eStepBase, TUTORIAL_STEP eStepNextOK, TUTORIAL_STEP eStepNextNG )
	{
		// OKとNGのステップがBaseになるのはなにかおかしい
		if( eStepBase == eStepNextOK || eStepBase == eStepNextNG )
		{
			Debug.LogError( "IrregularNextStep Error! - " + eStepBase + " , " + eStepNextOK + " , " + eStepNextNG );
			return false;
		}

		TutorialStepParam sStepParamBase = null;
		TutorialStepParam sStepOK = null;
		TutorialStepParam sStepNG = null;
		
		for( int i = 0; i < m_StepParamList.m_BufferSize; i ++ )
		{
			if( m_StepParamList[ i ].m_Step == eStepBase )
			{
				sStepParamBase = m_StepParamList[ i ];
			}

			if( m_StepParamList[ i ].m_Step == eStepNextOK )
			{
				sStepOK = m_StepParamList[ i ];
			}

			if( m_StepParamList[ i ].m_Step == eStepNextNG )
			{
				sStepNG = m_StepParamList[ i ];
			}
		}

		// All three steps must exist in this group, or nothing is changed.
		if( sStepParamBase == null || sStepOK == null || sStepNG == null )
		{
			Debug.LogError( "IrregularNextStep Error! - " + eStepBase + " , " + eStepNextOK + " , " + eStepNextNG );
			return false;
		}

		sStepParamBase.m_IrregularNextStep_OK = eStepNextOK;
		sStepParamBase.m_IrregularNextStep_NG = eStepNextNG;
		return true;
	}
}
