/*
 * Pools character cut-in display objects and their parameter records for battle skill cut-ins.
 * Start builds three hidden base objects, three hidden link objects and twenty parameter slots.
 * Callers reserve a parameter slot with SetCharaCutinBase or SetCharaCutinLink, then reserve and
 * show an object with SetBlankCutinBaseObject or SetBlankCutinLinkObject, then raise a start flag
 * with CutinStartBase or CutinStartLink. Update hands the current parameter slot to the chosen
 * object and starts its animation once. It clears the running state when no in-use object is still
 * short of its closing animation type, and ClrCutin releases everything and resets the shared
 * indices.
 */
using UnityEngine;

public class DrawCharaCutinManager : Singleton<DrawCharaCutinManager>
{
	/// <summary>
	/// Size of each object pool; Start creates this many base objects and this many link objects.
	/// </summary>
	private const int CUTIN_OBJECT_NUM = 3;
	/// <summary>
	/// True from a CutinStart call until Update finds no in-use object still animating; read
	/// through isRunning.
	/// </summary>
	private bool m_CharaCutinRunning;
	/// <summary>
	/// Pending start requests, set by CutinStartBase and CutinStartLink and cleared by Update once
	/// the animation has been started on the object, so each request is applied only once.
	/// </summary>
	public bool m_CharaCutinBase;
	public bool m_CharaCutinLink;

	/// <summary>
	/// Index into m_acCutinCharaParam of the slot most recently reserved by SetCharaCutinBase or
	/// SetCharaCutinLink. Update and GetCutinCharaParamNow read it without a range check, so it has
	/// to stay within 0 to 19.
	/// </summary>
	public int m_CharaCutinAccess;
	/// <summary>
	/// Indices of the objects most recently shown by SetBlankCutinBaseObject and
	/// SetBlankCutinLinkObject; a failed reservation leaves them unchanged.
	/// </summary>
	public int m_CharaCutinBaseObjDisp;
	public int m_CharaCutinLinkObjDisp;

	public CutinCharaObject[] m_acCutinBaseObject;
	public CutinCharaObject[] m_acCutinLinkObject;
	public CutinCharaParam[] m_acCutinCharaParam;

	public bool isRunning { get { return m_CharaCutinRunning; } }

	protected override void Start(){
		base.Start();

		// Each base object wraps its own prefab instance and starts hidden; the false passed to
		// Setup sets it apart from the link objects, which pass true.
		m_acCutinBaseObject = new CutinCharaObject[CUTIN_OBJECT_NUM];
		for(int i=0; i < m_acCutinBaseObject.Length; i++){
			m_acCutinBaseObject[i] = new CutinCharaObject();
			if(m_acCutinBaseObject[i] == null){
				Debug.LogError("Error : new CutinBaseCharaObject()");
				continue;
			}

			GameObject obj = Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_GameObjSkillCutinBaseChara) as GameObject;
			m_acCutinBaseObject[i].Setup(obj, false);
			m_acCutinBaseObject[i].DrawEnable(false, false);
		}

		m_acCutinLinkObject = new CutinCharaObject[CUTIN_OBJECT_NUM];
		for(int i=0; i < m_acCutinLinkObject.Length; i++){
			m_acCutinLinkObject[i] = new CutinCharaObject();
			if(m_acCutinLinkObject[i] == null){
				Debug.LogError("Error : new CutinLinkCharaObject()");
				continue;
			}

			GameObject obj = Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_GameObjSkillCutinLinkChara) as GameObject;
			m_acCutinLinkObject[i].Setup(obj, true);
			m_acCutinLinkObject[i].DrawEnable(false, false);

		}		

		// Twenty parameter slots, each tagged with its own index as id, which ChkCutinStart and
		// ChkCutinEnd match against.
		m_acCutinCharaParam = new CutinCharaParam[20];
		for(int i = 0; i < m_acCutinCharaParam.Length; i++){
			m_acCutinCharaParam[i] = new CutinCharaParam();
			m_acCutinCharaParam[i].id = i;
			m_acCutinCharaParam[i].ResetParam();
		}
	}

	protected override void OnDestroy(){
		base.OnDestroy();

		//解放処理
		if(m_acCutinBaseObject != null){
			for(int i=0; i < m_acCutinBaseObject.Length; i++){
				m_acCutinBaseObject[i] = null;	
			}
			m_acCutinBaseObject = null;
		}
		if(m_acCutinLinkObject != null){
			for(int i=0; i < m_acCutinLinkObject.Length; i++){
				m_acCutinLinkObject[i] = null;	
			}
			m_acCutinLinkObject = null;
		}
	}

	/// <summary>
	/// Returned by the slot searches and by the Set methods when nothing is free.
	/// </summary>
	public const int ERROR_CODE_NOBLANK = -1;
	//==================================================
	//	CutinCharaParam
	//==================================================
	private int GetBlankCutinCharaParam(){

		// Linear search for the lowest-index slot that exists and is not in use: with slots 0 and
		// 1 busy it returns 2, and with all twenty busy it returns ERROR_CODE_NOBLANK.
		int nResult = ERROR_CODE_NOBLANK;
		for (int i = 0; i < m_acCutinCharaParam.Length; ++i) {
			if( m_acCutinCharaParam[i] == null || m_acCutinCharaParam[i].isUsing == true ) {
				continue;
			}

			nResult = i;
			break;
		}
		return nResult;
	}
	/// <summary>
	/// Calls ResetParam on every existing slot; used by ClrCutin.
	/// </summary>
	private void ResetCutinCharaParam(){
		for( int i=0; i<this.m_acCutinCharaParam.Length; ++i ) {
			if( this.m_acCutinCharaParam[ i ] == null ) {
				continue;
			}

			this.m_acCutinCharaParam[ i ].ResetParam();
		}
	}

	//==================================================
	//	BaseCharaCutinObject
	//==================================================
	public int SetBlankCutinBaseObject(){

		// Reserves the lowest free base object, records it as the current display index and makes
		// it visible; returns that index, or ERROR_CODE_NOBLANK when all three are busy.
		int blankIdx = GetBlankCutinBaseObject();
		if(blankIdx < 0 || blankIdx >= m_acCutinBaseObject.Length){
			return ERROR_CODE_NOBLANK;
		}

		m_CharaCutinBaseObjDisp = blankIdx;
		m_acCutinBaseObject[m_CharaCutinBaseObjDisp].DrawEnable(true, false);
		return m_CharaCutinBaseObjDisp;
	}

	/// <summary>
	/// Same lowest-free search as for the parameter slots, run over the three base objects.
	/// </summary>
	private int GetBlankCutinBaseObject(){

		int nResult = ERROR_CODE_NOBLANK;
		for (int i = 0; i < m_acCutinBaseObject.Length; ++i) {
			if( m_acCutinBaseObject[i] == null || m_acCutinBaseObject[i].isUsing == true ) {
				continue;
			}

			nResult = i;
			break;
		}
		return nResult;
	}

	//==================================================
	//	LinkCharaCutinObject
	//==================================================
	public int SetBlankCutinLinkObject(){

		// Link counterpart of SetBlankCutinBaseObject, working on the link pool and
		// m_CharaCutinLinkObjDisp.
		int blankIdx = GetBlankCutinLinkObject();
		if(blankIdx < 0 || blankIdx >= m_acCutinLinkObject.Length){
			return ERROR_CODE_NOBLANK;
		}

		m_CharaCutinLinkObjDisp = blankIdx;
		m_acCutinLinkObject[m_CharaCutinLinkObjDisp].DrawEnable(true, false);
		return m_CharaCutinLinkObjDisp;
	}

	private int GetBlankCutinLinkObject(){

		int nResult = ERROR_CODE_NOBLANK;
		for (int i = 0; i < m_acCutinLinkObject.Length; ++i) {
			if( m_acCutinLinkObject[i] == null || m_acCutinLinkObject[i].isUsing == true ) {
				continue;
			}

			nResult = i;
			break;
		}
		return nResult;
	}

	/// <summary>
	/// Hides, stops and resets one base object. Out-of-range indices and objects not in use are
	/// ignored, so ResetCutinBaseObject can call it on every index.
	/// </summary>
	private void ReleaseCutinBaseObject( int nIdx )
	{
		if( nIdx < 0 || nIdx >= m_acCutinBaseObject.Length || m_acCutinBaseObject[nIdx].isUsing == false ) {
			return;
		}

		m_acCutinBaseObject[nIdx].DrawEnable( false, false );
		m_acCutinBaseObject[nIdx].StopAnim();
		m_acCutinBaseObject[nIdx].ResetParam();
	}

	private void ResetCutinBaseObject() {
		for (int i = 0; i < m_acCutinBaseObject.Length; ++i) {
			ReleaseCutinBaseObject( i );
		}
	}

	private void ReleaseCutinLinkObject( int nIdx )
	{
		if( nIdx < 0 || nIdx >= m_acCutinLinkObject.Length || m_acCutinLinkObject[ nIdx ].isUsing == false ) {
			return;
		}

		m_acCutinLinkObject[nIdx].DrawEnable( false, false );
		m_acCutinLinkObject[nIdx].StopAnim();
		m_acCutinLinkObject[nIdx].ResetParam();
	}

	private void ResetCutinLinkObject() {
		for (int i = 0; i < m_acCutinLinkObject.Length; ++i) {
			ReleaseCutinLinkObject( i );
		}
	}

	/// <summary>
	/// Reserves a parameter slot for party member ownerNum (0 to 4) and fills it with that member's
	/// master id, element and anim type 0. Returns the slot index, which also becomes
	/// m_CharaCutinAccess, or -1 for an out-of-range member or when no slot is free. Example: with
	/// slots 0 to 2 in use, SetCharaCutinBase(1) fills slot 3 and returns 3.
	/// </summary>
	public int SetCharaCutinBase(int ownerNum)
	{
		if( ownerNum < 0 || ownerNum > 4){
			return -1;
		}

		int paramIdx = GetBlankCutinCharaParam(); 
		if( paramIdx == ERROR_CODE_NOBLANK ) {
			Debug.LogError("BaseChara CutinParam Is NoBlank!");
			return -1;
		}


		// Lookups by party index; a missing master record gives 0 and an error log.
		uint id = GetCharaMasterID(ownerNum);
		int elem = GetCharaMasterElement(ownerNum);
		int animType = GetAnimType(0);

		if(ownerNum < 0 || ownerNum > 4)
			ownerNum = 0;

		this.m_acCutinCharaParam[paramIdx].SetupParam(id, ownerNum, elem, animType);
		m_CharaCutinAccess = paramIdx;

		return m_CharaCutinAccess;
	}

	/// <summary>
	/// Reserves a slot for a linked character given directly by id rather than by party position.
	/// The owner is recorded as -1 and the anim type as 4, and the element comes from the uint
	/// overload, which uses the cached lookup.
	/// </summary>
	public int SetCharaCutinLink(uint unLinkID)
	{
		int paramIdx = GetBlankCutinCharaParam(); 
		if( paramIdx == ERROR_CODE_NOBLANK ) {
			Debug.LogError("LinkChara CutinParam Is NoBlank!");
			return -1;
		}

		int elem = GetCharaMasterElement(unLinkID);
		int animType = GetAnimType(4);
		int ownerNum = -1;
		this.m_acCutinCharaParam[paramIdx].SetupParam(unLinkID, ownerNum, elem, animType);
		m_CharaCutinAccess = paramIdx;

		return m_CharaCutinAccess;
	}
	
	/// <summary>
	/// Only raises flags; the animation starts on the next Update, so the slot and the object must
	/// be reserved first.
	/// </summary>
	public void CutinStartBase()
	{
		m_CharaCutinRunning = true;
		m_CharaCutinBase = true;
	}

	public void CutinStartLink()
	{
		m_CharaCutinRunning = true;
		m_CharaCutinLink = true;
	}

	public void Update(){
		DrawSkillCutinManager mgr = Singleton<DrawSkillCutinManager>.Instance;
		if( mgr == null) {
			return;
		}

		CutinCharaParam param = null;
		CutinCharaObject obj  = null;

		// If the current slot is not in use, nothing starts and the pending flag stays set, so the
		// request is retried on later frames.
		if(m_CharaCutinRunning){
			param = m_acCutinCharaParam[m_CharaCutinAccess];
			if(!param.isUsing){
				param = null;
			}


			if(param != null){
				// At most one pending start is applied per frame: a base request takes priority,
				// and a link request waits until no base request is pending.
				if(m_CharaCutinBase){
					if(m_CharaCutinBaseObjDisp != ERROR_CODE_NOBLANK){
						obj  = m_acCutinBaseObject[m_CharaCutinBaseObjDisp];
						if(obj != null){
							obj.SetCutinBaseParam(param);
							obj.StartAnim();
							m_CharaCutinBase = false;	
						}
					}else{
						Debug.LogError("no blank cutinCharaObject");	
					}

				}else if(m_CharaCutinLink){
					if(m_CharaCutinLinkObjDisp != ERROR_CODE_NOBLANK){
						obj  = m_acCutinLinkObject[m_CharaCutinLinkObjDisp];
						if(obj != null){
							obj.SetCutinLinkParam(param);
							obj.StartAnim();
							m_CharaCutinLink = false;	
						}
					}
				}
			}
		}

		//Base
		bool bFlgDraw = true;
		// An in-use base object counts as finished only when its animation has started and ended
		// and its type is 1. A finished object is hidden, and any other in-use object keeps the
		// cut-in running.
		for(int i = 0; i < m_acCutinBaseObject.Length; i++){
			if(m_acCutinBaseObject[i] == null || m_acCutinBaseObject[i].isUsing == false){
				continue;
			}

			if(m_acCutinBaseObject[i].animStart &&
			   m_acCutinBaseObject[i].animEnd   &&
			   m_acCutinBaseObject[i].animType == 1)
			{
				m_acCutinBaseObject[i].DrawEnable(false, false);
			}else{
				bFlgDraw = false;
			}
		}

		//Link
		for(int i = 0; i < m_acCutinLinkObject.Length; i++){
			if(m_acCutinLinkObject[i] == null || m_acCutinLinkObject[i].isUsing == false){
				continue;
			}

			// Link objects finish only on type 5, mirroring type 1 for base objects.
			if(m_acCutinLinkObject[i].animStart &&
				m_acCutinLinkObject[i].animEnd   &&
				m_acCutinLinkObject[i].animType == 5)
			{
				m_acCutinLinkObject[i].DrawEnable(false, false);
			}else{
				bFlgDraw = false;
			}
		}

		// With no in-use objects, or all of them finished, the running state ends; this check runs
		// every frame, even when no cut-in was started.
		if(bFlgDraw){
			m_CharaCutinRunning = false;
		}
	}

	/// <summary>
	/// Full reset: calls ResetParam on all parameter slots, releases every in-use object, clears
	/// all flags and points all three current indices back to 0.
	/// </summary>
	public void ClrCutin()
	{
		ResetCutinCharaParam();
		ResetCutinBaseObject();
		ResetCutinLinkObject();

		m_CharaCutinRunning = false;
		m_CharaCutinBase = false;
		m_CharaCutinLink = false;

		m_CharaCutinAccess = 0;
		m_CharaCutinBaseObjDisp = 0;
		m_CharaCutinLinkObjDisp = 0;
	}

	/// <summary>
	/// Reports the start flag of the in-use slot whose id equals the given id; returns false when
	/// no such slot is in use.
	/// </summary>
	public bool ChkCutinStart(int id)
	{
		bool bChk = false;

		for(int i = 0; i < m_acCutinCharaParam.Length; i++){

			if(m_acCutinCharaParam[i] == null){
				continue;
			}

			if(!m_acCutinCharaParam[i].isUsing){
				continue;
			}

			if(m_acCutinCharaParam[i].id != id){
				continue;
			}

			bChk = m_acCutinCharaParam[i].m_animStart;
			break;
		}

		return bChk;
	}

	/// <summary>
	/// Same search as ChkCutinStart, returning the end flag instead.
	/// </summary>
	public bool ChkCutinEnd(int id)
	{
		bool bChk = false;

		for(int i = 0; i < m_acCutinCharaParam.Length; i++){

			if(m_acCutinCharaParam[i] == null){
				continue;
			}

			if(!m_acCutinCharaParam[i].isUsing){
				continue;
			}

			if(m_acCutinCharaParam[i].id != id){
				continue;
			}

			bChk = m_acCutinCharaParam[i].m_animEnd;
			break;
		}

		return bChk;
	}

	/// <summary>
	/// Returns the fix_id of the party member's master record, or 0 with an error log when the
	/// record is missing.
	/// </summary>
	uint GetCharaMasterID(int partyIdx){

		MasterDataParamChara charaMasterData = MasterDataUtil.GetCharaParamFromParty(partyIdx);
		uint id = 0;

		if(charaMasterData == null)
		{
			Debug.LogError("ERROR : not found UnitMasterData : charaMaster");
			return id;
		}

		id = charaMasterData.fix_id;
		return id;
	}

	int GetCharaMasterElement(int partyIdx){

		MasterDataParamChara charaMasterData = MasterDataUtil.GetCharaParamFromParty(partyIdx);
		int element = 0;

		if(charaMasterData == null) 
		{
			Debug.LogError("ERROR : not found UnitMasterData : charaMaster");
			return element;
		}

		element = charaMasterData.element;
		return element;
	}

	/// <summary>
	/// This overload is chosen for a uint argument, as in SetCharaCutinLink. It looks up by
	/// character id through the cached query rather than by party index, and returns 0 when nothing
	/// is found.
	/// </summary>
	int GetCharaMasterElement(uint charaID){

		MasterDataParamChara charaMasterData = null; 
		InGameUtil.GetMasterDataCharaParamChached(charaID, out charaMasterData);
		int element = 0;

		if(charaMasterData == null) 
		{
			Debug.LogError("ERROR : not found UnitMasterData : charaMaster");
			return element;
		}

		element = charaMasterData.element;
		return element;
	}

	/// <summary>
	/// Passes 0 to 7 through unchanged and maps anything else to 1; for example 9 gives 1.
	/// </summary>
	int GetAnimType(int cutinAnimType){

		int animType = 0;

		switch(cutinAnimType){
		case 0:
			animType = 0;
			break;
		case 1:
			animType = 1;
			break;
		case 2:
			animType = 2;
			break;
		case 3:
			animType = 3;
			break;
		case 4:
			animType = 4;
			break;
		case 5:
			animType = 5;
			break;
		case 6:
			animType = 6;
			break;
		case 7:
			animType = 7;
			break;
		default:
			animType = 1;
			break;
		}

		return animType;
	}

	/// <summary>
	/// Starts a base object with type 0 to 3, and other types fall back to 0 with an error log.
	/// Only type 1 lets Update treat the object as finished, so while the object stays in use under
	/// another type, isRunning stays true.
	/// </summary>
	public void SetCutinBaseObjAnimTypeStart(int objAccess, int type){
	
		if(objAccess < 0 || objAccess >= m_acCutinBaseObject.Length){
			return;
		}

		int animType = 0;

		switch(type){
		case 0:	animType = 0;
			break;
		case 1: animType = 1;
			break;
		case 2: animType = 2;
			break;
		case 3:	animType = 3;
			break;
		default: animType = 0;
			Debug.LogError("BaseChara AnimationType Is None!");
			break;
		}

		this.m_acCutinBaseObject[objAccess].animType = animType;
		this.m_acCutinBaseObject[objAccess].StartAnim();
	}

	/// <summary>
	/// Link counterpart: it accepts types 4 to 7 and falls back to 4 for anything else. Only type 5
	/// lets Update treat the object as finished.
	/// </summary>
	public void SetCutinLinkObjAnimTypeStart(int objAccess, int type){
	
		if(objAccess < 0 || objAccess >= m_acCutinLinkObject.Length){
			return;
		}

		int animType = 4;

		switch(type){
		case 4:	animType = 4;
			break;
		case 5:	animType = 5;
			break;
		case 6: animType = 6;
			break;
		case 7:	animType = 7;
			break;
		default: animType = 4;
			Debug.LogError("LinkChara AnimationType Is None!");
			break;
		}

		this.m_acCutinLinkObject[objAccess].animType = animType;
		this.m_acCutinLinkObject[objAccess].StartAnim();
	}

	/// <summary>
	/// Returns the slot at m_CharaCutinAccess, which ClrCutin resets to 0.
	/// </summary>
	public CutinCharaParam GetCutinCharaParamNow(){
		if(m_acCutinCharaParam[m_CharaCutinAccess] == null){
			return null;
		}
		return m_acCutinCharaParam[m_CharaCutinAccess];
	}

	public CutinCharaObject GetCutinBaseObjNow(){
		if(m_acCutinBaseObject[m_CharaCutinBaseObjDisp] == null){
			return null;
		}

		return m_acCutinBaseObject[m_CharaCutinBaseObjDisp];
	}

	public CutinCharaObject GetCutinLinkObjNow(){
		if(m_acCutinLinkObject[m_CharaCutinLinkObjDisp] == null){
			return null;
		}

		return m_acCutinLinkObject[m_CharaCutinLinkObjDisp];
	}
}
