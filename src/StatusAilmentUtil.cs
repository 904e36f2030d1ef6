/*
 * Holds status ailment records, per-character ailment state, and static helpers that read and
 * change that state through the StatusAilmentsManager singleton. A StatusAilment is filled by one
 * of its SetupData overloads, from master data, from raw values or by copying another, and is then
 * handed to the manager through AddStatusAilment. The manager keeps one StatusAilmentChara per
 * character id; its cAilment slots and precomputed rates and flags are what the getters read. When
 * the manager or the character is missing, each getter falls back to a neutral value: 1.0 for
 * rates, 0 for amounts, false for flags, or null. DelStatusAilmentCondition resets a character's
 * modifiers once, has the manager clear the matching entries, and then asks it to re-check the
 * character.
 */
using UnityEngine;

// 状態異常周り便利ツール

/***************************************************************************
 * 状態異常１つ分情報
 */
public class StatusAilment
{
	/// <summary>
	/// An ID of 0 means no master row; DelStatusAilmentCondition and ChkStatusAilmentClearType skip
	/// entries whose ID is 0.
	/// </summary>
	public int	nMasterDataStatusAilmentID;		// 状態異常マスターデータID
	/// <summary>
	/// Compared against a requested value by ChkStatusCondition, and against the master row's
	/// good_or_bad when clearing.
	/// </summary>
	public int	nGoodOrBad;						// 状態異常種別

	public int	nType;							// 状態異常分類
	public int	nUpdateTurnMove;				// 更新ターンタイミング（移動）
	public int	nUpdateTurnBattle;				// 更新ターンタイミング（戦闘）
	public int	nLife;							// 有効ターン数（-1:無限）
	public int	nBaseAtk;						// 攻撃力基準値（ステータス異常付与し合い計算でのHP,AP, ステータス異常解除判定用などに使用）
	public int	nBaseHPMax;						// ＨＰ最大値基準値（ステータス異常付与し合い計算でのHP,AP, ステータス異常解除判定用などに使用
	/// <summary>
	/// Only the copy overload of SetupData sets this; the master-data overload clears it to false,
	/// and the raw-value overload leaves it as it was. Entries with this false are skipped by the
	/// clear-type scans.
	/// </summary>
	public bool	bUsed;							// 使用フラグ
	public bool	bEdge;							// 発動エッジフラグ
	/// <summary>
	/// The length is fixed at 12 when the object is built; every method writes into this array and
	/// none replaces it.
	/// </summary>
	public int[]	nParam = new int[12];		// パラメータ


	/////////////////////////////////////////////////////////////////////////////
	// 新規状態異常
	public StatusAilment()
	{
		// The field initializer has already allocated nParam before this runs, so ClearData can
		// zero it.
		ClearData();
	}

	/////////////////////////////////////////////////////////////////////////////
	// 状態異常クリア
	public void ClearData()
	{
		nMasterDataStatusAilmentID = 0;
		nGoodOrBad = 0;
		nType = 0;
		nUpdateTurnMove = 0;
		nUpdateTurnBattle = 0;
		nLife = 0;
		nBaseAtk = 0;
		nBaseHPMax = 0;
		bUsed = false;
		bEdge = false;

		// The array is zeroed in place rather than replaced.
		for( int i = 0; i < nParam.Length; i++ ) {
			nParam[i] = 0;
		}
	}

	/////////////////////////////////////////////////////////////////////////////
	// 新規状態異常
	public void SetupData( StatusAilment status_ailment )
	{
		// Every field is copied, and nParam is copied element by element, so the two instances
		// never share one parameter array. The source's nParam must be at least as long as this
		// one; both are 12 through the initializer.
		nMasterDataStatusAilmentID	= status_ailment.nMasterDataStatusAilmentID;			// 状態異常マスターデータID
		nGoodOrBad					= status_ailment.nGoodOrBad;							// 状態異常種別

		nType				= status_ailment.nType;				// 状態異常分類
		nUpdateTurnMove		= status_ailment.nUpdateTurnMove;	// 更新ターンタイミング（移動）
		nUpdateTurnBattle	= status_ailment.nUpdateTurnBattle;	// 更新ターンタイミング（戦闘）
		nLife				= status_ailment.nLife;				// 有効ターン数（-1:無限）
		nBaseAtk			= status_ailment.nBaseAtk;			// 攻撃力基準値（ステータス異常付与し合い計算でのHP,AP, ステータス異常解除判定用などに使用）
		nBaseHPMax			= status_ailment.nBaseHPMax;		// ＨＰ最大値基準値（ステータス異常付与し合い計算でのHP,AP, ステータス異常解除判定用などに使用
		bUsed				= status_ailment.bUsed;				// 使用フラグ
		bEdge				= status_ailment.bEdge;				// 発動エッジフラグ

		for( int i = 0; i < nParam.Length; i++ ) {
			nParam[i] = status_ailment.nParam[i];				// パラメータ
		}
	}

	/////////////////////////////////////////////////////////////////////////////
	// 新規状態異常
	public void SetupData( int good_or_bad,
							int category, 
							int updateTurnMove,
							int updateTurnBattle,
							int duration_turn, 
							int base_attack,
							int base_hpmax,
							int[] status_ailment_param )
	{
		// The raw-value overload does not call ClearData and never touches
		// nMasterDataStatusAilmentID, bUsed or bEdge, so those keep whatever they held before.
		nGoodOrBad = good_or_bad;						// 状態異常種別

		nType = category;							// 状態異常分類
		nUpdateTurnMove = updateTurnMove;			// 更新ターンタイミング（移動）
		nUpdateTurnBattle = updateTurnBattle;		// 更新ターンタイミング（戦闘）
		nLife = duration_turn;						// 有効ターン数（-1:無限）
		nBaseAtk = base_attack;						// 攻撃力基準値（ステータス異常付与し合い計算でのHP,AP, ステータス異常解除判定用などに使用）
		nBaseHPMax = base_hpmax;					// ＨＰ最大値基準値（ステータス異常付与し合い計算でのHP,AP, ステータス異常解除判定用などに使用

		// A null array leaves nParam as it was. A shorter array only overwrites its own length;
		// for example, 5 values replace nParam[0..4] and nParam[5..11] keep their old contents. A
		// longer array is cut off at 12.
		if( status_ailment_param != null ) {
			int length = nParam.Length;
			if( length > status_ailment_param.Length ) {
				length = status_ailment_param.Length;
			}
			for( int i = 0; i < length; i++ ) {
				nParam[i] = status_ailment_param[i];
			}
		}
	}

	
	//=========================================================================
	/*
	 * @brief	新規状態異常
	 * @parm	status_ailment_param				ステータスの元データ
	 * @parm	base_attack							比較、チェック用攻撃力情報
	 * @parm	base_hpmax							比較、チェック用ＨＰ情報
	 * */
	public void SetupData( MasterDataStatusAilmentParam status_ailment_param, int base_attack, int base_hpmax )
	{
		// A null master row returns before ClearData, so the instance keeps its previous contents.
		if( null == status_ailment_param ) return;

		// ステータス異常情報クリア
		ClearData();

		// ClearData has just run, so bUsed and bEdge end up false, and fields this overload does
		// not set stay 0.
		nMasterDataStatusAilmentID	= status_ailment_param.fix_id;			// 状態異常マスターデータID
		nGoodOrBad					= status_ailment_param.good_or_bad;		// 状態異常種別

		nType				= status_ailment_param.category;	// 状態異常分類
		nLife				= status_ailment_param.duration;	// 有効ターン数（-1:無限）

		nUpdateTurnMove		= status_ailment_param.update_move;		// 更新ターンタイミング（移動）
		nUpdateTurnBattle	= status_ailment_param.update_battle;	// 更新ターンタイミング（戦闘）

		nBaseAtk			= base_attack;						// 攻撃力基準値（ステータス異常付与し合い計算でのHP,AP, ステータス異常解除判定用などに使用）
		nBaseHPMax			= base_hpmax;						// ＨＰ最大値基準値（ステータス異常付与し合い計算でのHP,AP, ステータス異常解除判定用などに使用

		// The master columns are gathered in order, so param01 goes to nParam[0] and param12 goes
		// to nParam[11].
		int[] param = {
			status_ailment_param.param01, status_ailment_param.param02, status_ailment_param.param03,
			status_ailment_param.param04, status_ailment_param.param05, status_ailment_param.param06,
			status_ailment_param.param07, status_ailment_param.param08, status_ailment_param.param09,
			status_ailment_param.param10, status_ailment_param.param11, status_ailment_param.param12,
		};

		int length = nParam.Length;
		// This only logs when nParam is shorter than the 12 gathered values; the copy loop is
		// bounded by nParam.Length either way. With both at 12, nothing is logged.
		if( length < param.Length ) {
			Debug.LogError("[ERRRO] param size over.");
		}
		for( int i = 0; i < length; i++ ) {
			nParam[i] = param[i];
		}
	}

	//=========================================================================
	/*
	 * @brief	新規状態異常
	 * @parm	status_ailment_id					ステータスの元データ修正ＩＤ
	 * @parm	base_attack							比較、チェック用攻撃力情報
	 * @parm	base_hpmax							比較、チェック用ＨＰ情報
	 * */
	public void SetupData( int status_ailment_id, int base_attack, int base_hpmax )
	{
		// An id with no master row leaves the instance unchanged.
		MasterDataStatusAilmentParam master_data = MasterDataUtil.GetMasterDataStatusAilmentParam( status_ailment_id );
		if( null == master_data ) return;

		SetupData( master_data, base_attack, base_hpmax );
	}
}

/***************************************************************************
 * キャラ管理用、各キャラ毎の状態異常
 */
public class StatusAilmentChara
{
	public const int AILMENT_MAX	= StatusAilmentsManager.STATUSAILMENT_MAX;	// 同時に持てる状態異常の数
	public const int ePARAM_MAX		= (int)EAILMENT_TYPE.MAX;					// 状態異常の種類数（bStatus の長さ）

	/// <summary>
	/// Null after construction. It must be assigned before ChkStatusCondition runs or before any
	/// helper that loops over cAilment.
	/// </summary>
	public StatusAilment[]	cAilment;										// 状態異常

	/// <summary>
	/// The rate fields start at 1.0 so they act as neutral multipliers; DelStatusAilmentCondition
	/// puts them back to 1.0.
	/// </summary>
	public float	fOffenceRate;											// 攻撃力補正値
	public float	fDefenceRate;											// 防御力補正値
	public float	fDefenceWeekRate;										// 属性弱点度補正値
	public float	fPoisonDamage;											// 毒ダメージ
	public float	fHealValue;												// HP回復値
	public int		nCountDown;												// カウントダウン
	public int		nFixElement;											// 固定属性

	public bool		bUsed;													// 使用フラグ
	public bool		bAttack;												// 攻撃が入ったフラグ

	/////////////////////
	// 上記のステータス比較用に予め一度チェックした結果が入る
	public float[]	fOffecceRateElem = new float[8];	// 属性別攻撃力補正値
	/// <summary>
	/// Nine entries; GetOffenceKindRate only indexes kinds 0 to 8 and returns 1.0 for anything
	/// else.
	/// </summary>
	public float[]	fOffenceRateKind = new float[9];		// 種別（悪魔/ボス等）別攻撃力補正値
	/// <summary>
	/// Eight entries, matching the 0 to 7 range check in GetDeffenceElementRate.
	/// </summary>
	public float[]	fDefenceRateElem = new float[8];	// 属性別防御力補正値
	public float[]	fDefenceRateKind = new float[9];		// 種別（悪魔/ボス等）別防御力補正値
	/// <summary>
	/// Indexed by ailment type. Fixed indices are read by GetDark, GetSkillNotUse and
	/// GetHandCardDefault. The player and enemy checks index it with a caller-supplied type, which
	/// therefore has to be within 0 to 67.
	/// </summary>
	public bool[]	bStatus = new bool[68];	// 状態異常有効フラグ

	/////////////////////////////////////////////////////////////////////////////
	// 新規初期化
	public StatusAilmentChara()
	{
		cAilment = null;
		fOffenceRate = 1.0f;
		fDefenceRate = 1.0f;
		fDefenceWeekRate = 1.0f;
		fPoisonDamage = 0f;
		fHealValue = 0f;
		nCountDown = 0;
		nFixElement = 0;
		
		bUsed = false;
		bAttack = false;

		for( int i = 0; i < bStatus.Length; i++ ) {
			bStatus[i] = false;
		}

		for( int i = 0; i < fOffecceRateElem.Length; i++ ) {
			fOffecceRateElem[ i ] = 1.0f;
		}
		for( int i = 0; i < fOffenceRateKind.Length; i++ ) {
			fOffenceRateKind[ i ] = 1.0f;
		}
		for( int i = 0; i < fDefenceRateElem.Length; i++ ) {
			fDefenceRateElem[ i ] = 1.0f;
		}
		for( int i = 0; i < fDefenceRateKind.Length; i++ ) {
			fDefenceRateKind[ i ] = 1.0f;
		}
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 good or bads の状態異常が現状存在しているのかチェック
	public bool ChkStatusCondition( int goodOrbad )
	{
		// This scan stops at the first non-null slot whose nGoodOrBad matches. It does not look at
		// bUsed, so any filled slot counts.
		bool found = false;
		for( int i = 0; i < cAilment.Length; i++ )
		{
			if( null == cAilment[i] ) continue;
			if( cAilment[i].nGoodOrBad !=  goodOrbad ) continue;

			found = true;
			break;
		}

		return found;
	}
}


/***************************************************************************
 * 状態異常周り便利ツール
 */
internal class StatusAilmentUtil
{
	/////////////////////////////////////////////////////////////////////////////
	// 指定 id であるキャラクターの ailment 情報を返す
	public static StatusAilmentChara GetAilmentChara( int id )
	{
		// Returns null if there is no manager; otherwise it returns whatever the manager returns
		// for the id.
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return null;
		}

		return Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
	}

	/////////////////////////////////////////////////////////////////////////////
	/* @brief	ステータス基本情報を返す
	 * */
	public static bool[] GetStatus( int id )
	{
		// GetStatus returns the character's own bStatus array, not a copy, so writing into the
		// result changes the character's flags.
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return null;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) return null;

		return ailment_chara.bStatus;
	}
	/////////////////////////////////////////////////////////////////////////////
	// 攻撃側補正情報
	/////////////////////////////////////////////////////////////////////////////
	// 指定 id であるキャラクターの ailment 情報のうち攻撃力補正値だけ返す
	public static float GetOffenceRate( int id ) 
	{
		// 1.0 is the fallback so callers can multiply by the result without checking whether
		// ailment data exists.
		float ret = 1.0f;

		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return ret;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		return ailment_chara.fOffenceRate;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 属性 id 毎の攻撃側補正値
	public static float GetOffenceElementRate( int id, int elem ) 
	{
		float ret = 1.0f;

		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return ret;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		// The literal bounds match the 8-entry array. For example, elem 8 or -1 returns 1.0
		// instead of indexing out of range.
		if( 0 > elem || elem >= 8 ) {
			return ret;
		}

		return ailment_chara.fOffecceRateElem[elem];
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 種別 id 毎の攻撃側補正値
	public static float GetOffenceKindRate( int id, int kind ) 
	{
		float ret = 1.0f;

		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return ret;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		// Kind 9 is already out of the 9-entry array, so it returns the neutral 1.0.
		if( 0 > kind || kind >= 9 ) {
			return ret;
		}

		return ailment_chara.fOffenceRateKind[kind];
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// 防御側補正情報
	/////////////////////////////////////////////////////////////////////////////
	// 指定 属性 elem の防御側補正値取る
	public static float GetDeffenceElementRate( int id, int elem )
	{
		// The element defence lookup follows the same fallback and range rules as the offence
		// version, but reads fDefenceRateElem.
		float ret = 1.0f;

		if( null == Singleton<StatusAilmentsManager>.Instance )
		{
			return ret;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		if( 0 > elem || elem >= 8 ) {
			return ret;
		}

		return ailment_chara.fDefenceRateElem[elem];
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 id のキャラクターの防御側補正値を取る
	public static float GetDefenceRate( int id )
	{
		float ret = 1.0f;

		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return ret;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		return ailment_chara.fDefenceRate;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 id のキャラクターの属性弱点補正値を取る
	public static float GetDefenceWeekRate( int id )
	{
		// This returns the weakness multiplier, with 1.0 when there is no data.
		float ret = 1.0f;

		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return ret;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		return ailment_chara.fDefenceWeekRate;
	}
	// 指定 id のキャラクターの毒ダメージ量取る
	public static float GetPoisonDamage( int id )
	{
		// The fallback is 0 here rather than 1.0, since the value is an amount and not a
		// multiplier.
		float ret = 0;

		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return ret;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		return ailment_chara.fPoisonDamage;
	}
	// 指定 id のキャラクターのカウントダウン量取る
	public static int GetCountDown( int id )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return 0;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return 0;
		}

		// With no data the countdown reads as 0, the same value the constructor and the reset in
		// DelStatusAilmentCondition store.
		return ailment_chara.nCountDown;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定キャラクターが目くらまし状態かチェック
	public static bool GetDark( int id )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return false;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) return false;

		// Reads the fixed flag index 10 of bStatus.
		return ailment_chara.bStatus[10];
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定キャラクターがパネル属性を固定中かチェック
	public static int GetPanelElemFix( int id )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return 0;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) return 0;

		// 0 is the value the constructor and DelStatusAilmentCondition store, and it is also the
		// fallback when no data exists.
		return ailment_chara.nFixElement;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定キャラクターがスキル使用を封印中かチェック
	public static bool GetSkillNotUse( int id )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return false;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) return false;

		// Reads the fixed flag index 42 of bStatus.
		return ailment_chara.bStatus[42];
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定キャラクターのＨＰ回復量
	public static int GetHealValue( int id )
	{
		int ret = 0;

		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return ret;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		// The float is cast to int, which truncates toward zero; for example, 12.9 becomes 12 and
		// -3.7 becomes -3.
		ret = (int)ailment_chara.fHealValue;

		return ret;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定キャラクターの手札状態異常チェック
	public static bool GetHandCardDefault( int id )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return false;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) return false;

		// Reads index 67, which is also the only ID that GetStatusAilmentGroup maps to group 12.
		return ailment_chara.bStatus[67];
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 キャラクター id に状態異常付与
	public static bool AddStatusAilment( int id, StatusAilment ailment )
	{
		// A null ailment is rejected before the manager is touched, and false is returned.
		if( null == ailment ) return false;

		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return false;
		}

		return Singleton<StatusAilmentsManager>.Instance.ReqAddAilment( id, ailment );
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 キャラクター id に状態異常付与
	public static bool AddStatusAilment( int id, int status_ailment_id, int base_atk, int base_hp )
	{
		// ID 0 is rejected up front; 0 is the same value that marks an empty master ID on
		// StatusAilment.
		if( 0 == status_ailment_id ) return false;

		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return false;
		}

		return Singleton<StatusAilmentsManager>.Instance.ReqAddAilment( id, status_ailment_id, base_atk, base_hp );
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 id のキャラクターから指定種類の ailment を削除
	public static void DelStatusAilment( int id, int type )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return;
		}

		// Removal is by type, and the work is left to the manager.
		Singleton<StatusAilmentsManager>.Instance.ClrStatusAilment( id, type );
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 id のキャラクターから全ての ailment を削除
	public static void DelAllStatusAilment( int id )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return;
		}

		// Clearing everything for the id is passed straight to the manager's ClearCharaStatus.
		Singleton<StatusAilmentsManager>.Instance.ClearCharaStatus( id );
	}

	/////////////////////////////////////////////////////////////////////////////
	/* @brief	指定キャラクターの「消すときに」ステータス異常補正を消す必要のあるステータス異常を消す
	 * @param	ailment_id				状態異常原因ＩＤ
	 * @param	ailment_goodOrbad		GOOD or BAD
	 */
	public static void DelStatusAilmentCondition( int ailment_id, int ailment_goodOrbad )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) return;
		// A goodOrbad of 0 returns at once, so nothing is reset and nothing is cleared.
		if( 0 == ailment_goodOrbad ) return;
		StatusAilmentsManager ailment_mgr	= Singleton<StatusAilmentsManager>.Instance;

		StatusAilmentChara ailment_chara	= ailment_mgr.GetAilmentChara( ailment_id );
		if( null == ailment_chara ) return;

		MasterDataStatusAilmentParam ailment_param	= null;
		bool clear_ok = false;

		// Only used entries with a nonzero master ID are considered. The master row is looked up
		// again for each entry, and only rows whose good_or_bad matches and whose clear_type is 2
		// are cleared.
		for( int i = 0; i < ailment_chara.cAilment.Length; i++ ) {
			if( null == ailment_chara.cAilment[i] ) continue;
			if( false == ailment_chara.cAilment[i].bUsed ) continue;
			if( 0 == ailment_chara.cAilment[i].nMasterDataStatusAilmentID ) continue;

			ailment_param = MasterDataUtil.GetMasterDataStatusAilmentParam( ailment_chara.cAilment[i].nMasterDataStatusAilmentID );
			if( ailment_goodOrbad	!= ailment_param.good_or_bad ) continue;

			if( 2 != ailment_param.clear_type ) continue;

			// 一度だけ補正値をリセットするために地味にフラグ管理する
			if( false == clear_ok ) {
				// The first match resets every aggregated modifier to neutral, and clear_ok stops
				// later matches from doing it again. fHealValue and bStatus are not touched here.
				ailment_chara.bAttack				= false;
				ailment_chara.fDefenceRate			= 1.0f;
				ailment_chara.fOffenceRate			= 1.0f;
				ailment_chara.fDefenceWeekRate		= 1.0f;		// 属性弱点度補正値
				ailment_chara.fPoisonDamage			= 0f;		// 毒ダメージ
				ailment_chara.nCountDown			= 0;
				ailment_chara.nFixElement			= 0;
				for( int j = 0; j < ailment_chara.fOffecceRateElem.Length; j++ ) {
					ailment_chara.fOffecceRateElem[ j ] = 1.0f;
				}
				for( int j = 0; j < ailment_chara.fOffenceRateKind.Length; j++ ) {
					ailment_chara.fOffenceRateKind[ j ] = 1.0f;
				}
				for( int j = 0; j < ailment_chara.fDefenceRateElem.Length; j++ ) {
					ailment_chara.fDefenceRateElem[ j ] = 1.0f;
				}
				for( int j = 0; j < ailment_chara.fDefenceRateKind.Length; j++ ) {
					ailment_chara.fDefenceRateKind[ j ] = 1.0f;
				}

				clear_ok = true;
			}
			// Every matching entry, including the first, is removed through ClrStatusAilment2
			// using its nType.
			ailment_mgr.ClrStatusAilment2( ailment_id, ailment_chara.cAilment[i].nType );
		}
		if( true == clear_ok ) {
			// This runs only when at least one entry matched, so a call that finds nothing leaves
			// the character's values exactly as they were.
			ailment_mgr.CheckEffectiveStatusAilment( ailment_id );
		}
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 ailment_type の状態異常が主人公キャラクターに対して有効であるかチェック
	public static bool ChkStatusAilmentPlayer( int ailment_type )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) return false;
		if( null == Singleton<InGameManager>.Instance ) return false;

		if( 0 == ailment_type ) return false;
		// The character id comes from InGameManager's m_PlayerPartyCharaAilment field. A character
		// whose bUsed is false counts as having no ailment.
		int id = Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment;
		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) return false;

		if( false == ailment_chara.bUsed ) return false;

		// ailment_type indexes bStatus directly; 0 has already been rejected, and the value must
		// stay below 68.
		if( false == ailment_chara.bStatus[ailment_type] ) return false;

		return true;
	}
	/////////////////////////////////////////////////////////////////////////////
	// 指定 ailment_type の状態異常が敵キャラクターに対して有効であるかチェック
	public static bool ChkStatusAilmentEnemy( int ailment_type )
	{
		bool ret = false;

		if( null == Singleton<StatusAilmentsManager>.Instance )
		{
			return ret;
		}

		if( 0 == ailment_type )
		{
			return ret;
		}

		// ここでは index ０を無視してチェックする必要がある
		for( int i = 1; i < Singleton<StatusAilmentsManager>.Instance.m_StatusAilmentChara.Length; i++ ) {
			if( false == Singleton<StatusAilmentsManager>.Instance.m_StatusAilmentChara[i].bUsed ) continue;
			if( false == Singleton<StatusAilmentsManager>.Instance.m_StatusAilmentChara[i].bStatus[ailment_type] ) continue;

			ret = true;
			break;
		}

		return ret;

	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定キャラクター id に GOOD or BAD 状態異常が付与されているかチェック
	public static bool ChkStatusAilmentCondition( int ailment_id, int ailment_goodOrbad )
	{
		bool ret = false;

		if( null == Singleton<StatusAilmentsManager>.Instance )
		{
			return ret;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( ailment_id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		// This delegates to ChkStatusCondition, which ignores bUsed, so any filled slot with a
		// matching good_or_bad makes the result true.
		ret = ailment_chara.ChkStatusCondition( ailment_goodOrbad );

		return ret;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定 clear_type の状態異常を保持しているか調べる
	public static bool ChkStatusAilmentClearType( int ailment_id, int ailment_goodOrbad )
	{
		bool ret = false;

		if( null == Singleton<StatusAilmentsManager>.Instance )
		{
			return ret;
		}

		StatusAilmentsManager ailment_mgr = Singleton<StatusAilmentsManager>.Instance;

		StatusAilmentChara ailment_chara = ailment_mgr.GetAilmentChara( ailment_id );
		if( null == ailment_chara ) 
		{
			return ret;
		}

		MasterDataStatusAilmentParam ailment_param	= null;

		// These filters are the same as the ones DelStatusAilmentCondition uses. For a nonzero
		// goodOrbad, this returns true exactly when that method would clear at least one entry.
		for( int i = 0; i < ailment_chara.cAilment.Length; i++ ) {
			if( null == ailment_chara.cAilment[i] ) continue;
			if( false == ailment_chara.cAilment[i].bUsed ) continue;
			if( 0 == ailment_chara.cAilment[i].nMasterDataStatusAilmentID ) continue;

			ailment_param = MasterDataUtil.GetMasterDataStatusAilmentParam( ailment_chara.cAilment[i].nMasterDataStatusAilmentID );
			if( ailment_param.good_or_bad != ailment_goodOrbad ) continue;

			if( 2 == ailment_param.clear_type ) {
				ret = true;
				break;
			}
		}


		return ret;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定キャラクター id にステータス情報により攻撃中　のフラグを立てる
	public static void ActiveAttackFlag( int id )
	{
		if( null == Singleton<StatusAilmentsManager>.Instance ) 
		{
			return;
		}

		StatusAilmentChara ailment_chara = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara( id );
		if( null == ailment_chara ) 
		{
			return;
		}
		// DelStatusAilmentCondition sets this flag back to false when it resets a character.
		ailment_chara.bAttack = true;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定したスキルカテゴリから状態異常の種類に変換
	public static int ConvertCategoryToAilment( int category, int[] param  )
	{
		// Unmapped categories, and categories that need param when param is null, all return 0.
		int ailment = 0;

		switch( category ) 
		{
		case 13:
			ailment = 3;
			break;
		case 17:
			ailment = 12;
			break;
		case 18:
			// Category 18 reads param[2], so param needs at least three elements; for example, 3
			// maps to 14. Values outside 1 to 7 leave the result at 0.
			if( null != param ) {
				int hold_name = param[2];
				switch( hold_name ) 
				{
				case 1	: ailment	= 19;				break;
				case 2	: ailment	= 13;				break;
				case 3	: ailment	= 14;				break;
				case 4	: ailment	= 15;				break;
				case 5	: ailment	= 16;				break;
				case 6	: ailment	= 17;				break;
				case 7	: ailment	= 18;				break;
				}
			}			
			break;
		case 42:
			if( null != param ) {
				// param[0]	属性Ｉｄ
				int element = param[0];
				// Element 1 maps to 33, and elements 2 to 7 map to 27 to 32 in order.
				switch( element ) 
				{
				case 1	:	ailment	= 33;			break;
				case 2	:	ailment	= 27;			break;
				case 3	:	ailment	= 28;			break;
				case 4	:	ailment	= 29;			break;
				case 5	:	ailment	= 30;			break;
				case 6	:	ailment	= 31;			break;
				case 7	:	ailment	= 32;			break;
				}
			}
			break;
		case 43:
			if( null != param ) {
				// Also read from param[2]; values 1 to 8 map to 34 to 41 in order.
				int color = param[2];
				switch( color ) 
				{
				case 1	:	ailment	= 34;				break;
				case 2	:	ailment	= 35;				break;
				case 3	:	ailment	= 36;				break;
				case 4	:	ailment	= 37;				break;
				case 5	:	ailment	= 38;				break;
				case 6	:	ailment	= 39;				break;
				case 7	:	ailment	= 40;				break;
				case 8	:	ailment	= 41;				break;
				}
			}
			break;

		case 16:
			ailment		= 1;
			break;
		case 14:
			ailment		= 2;
			break;
		case 15:
			ailment		= 7;
			break;
		case 19:
			ailment		= 8;
			break;
		case 33:
			ailment		= 9;
			break;
		case 34:
			ailment		= 10;
			break;
		case 35:
			ailment		= 4;
			break;
		case 36:
			ailment		= 5;
			break;
		case 37:
			ailment		= 6;
			break;
		case 38:
			ailment		= 11;
			break;
		case 23:
			if( null != param ) {
				// Reads param[3], so param needs four elements. Values 2 to 7 map to 20 to 25, 1
				// maps to 26, and anything else gives 0.
				int change_element = param[3];
				switch( change_element ) 
				{
				case 2	: ailment	= 20;	break;
				case 3	: ailment	= 21;	break;
				case 4	: ailment	= 22;	break;
				case 5	: ailment	= 23;	break;
				case 6	: ailment	= 24;	break;
				case 7	: ailment	= 25;	break;
				case 1	: ailment	= 26;	break;
				} 
			}
			break;
		}

		return ailment;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定したステータス異常修正ＩＤから、入れるであろうグループを取得
	public static int GetStatusAilmentGroupFromFixID( int ailmentFixID )
	{
		MasterDataStatusAilmentParam ailment_param;
		int group = 0;

		// A missing master row gives group 0.
		ailment_param = MasterDataUtil.GetMasterDataStatusAilmentParam( ailmentFixID );

		if( null == ailment_param ) {
			return group;
		}

		// The master row's category is passed straight into GetStatusAilmentGroup, without going
		// through ConvertCategoryToAilment.
		group = GetStatusAilmentGroup( ailment_param.category );

		return group;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定したステータス異常ＩＤから、入れるであろうグループを取得
	public static int GetStatusAilmentGroupFromID( int ailmentID )
	{
		int group = 0;

		// This gives the same result as calling GetStatusAilmentGroup directly.
		group = GetStatusAilmentGroup( ailmentID );

		return group;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 指定したステータス異常ＩＤから、入れるであろうグループを取得
	public static int GetStatusAilmentGroup( int ailmentID )
	{
		int group = 0;

		// IDs with no case, such as 4, 5, 6, 9, 11, 20 to 26 and 43, fall through to group 0, and
		// no ID maps to group 6. For example, 36 gives group 7, 53 gives group 9 and 29 gives
		// group 10.
		switch( ailmentID ) 
		{
		case 0:
			break;
		case 3:
			group = 1;
			break;
		case 10:
			group = 2;
			break;

		case 2:
			group = 3;
			break;
		case 7:
			group = 4;
			break;
		case 8:
			group = 5;
			break;

		case 12:
		case 13:
		case 14:
		case 15:
		case 16:
		case 17:
		case 18:
		case 19:
		case 34:
		case 35:
		case 36:
		case 37:
		case 38:
		case 39:
		case 40:
		case 41:
			group = 7;
			break;

		case 44:
		case 45:
		case 46:
		case 47:
		case 48:
		case 49:
		case 50:
		case 51:
		case 60:
		case 61:
		case 62:
		case 63:
		case 64:
		case 65:
		case 66:
			group = 8;
			break;

		case 52:
		case 53:
		case 54:
		case 55:
		case 56:
		case 57:
		case 58:
		case 59:
			group = 9;
			break;

		case 1:
		case 27:
		case 28:
		case 29:
		case 30:
		case 31:
		case 32:
		case 33:
			group = 10;
			break;

		case 42:
			group = 11;
			break;

		case 67:
			group = 12;
			break;

		default:
			break;
		}

		return group;
	}
}
