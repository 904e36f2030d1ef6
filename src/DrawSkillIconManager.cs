/*
 * Keeps a pool of 150 skill icon objects and shows them in five rows of thirty slots, each slot
 * paired with an erase slot that holds an icon while its leaving animation plays. AddSkillIcon
 * takes a free pooled icon and places it in a row, SubSkillIcon and UseSkillIcon move icons from
 * the live grid into the erase grid, and repeated calls to UpdateSkillIcon hide finished erase
 * icons and slide live icons toward slot 0. An icon counts as free while it is inactive, so
 * SetSkillIconActive both hands icons out and returns them to the pool. Start must run first,
 * since it builds the pool and the row arrays.
 */
using UnityEngine;

public class DrawSkillIconManager : Singleton<DrawSkillIconManager> {
	
	/// <summary>
	/// Clones made in Start; this count caps how many icons can be live or fading at once.
	/// </summary>
	public GameObject[] m_SkillIconObjectInstance = new GameObject[150];
	
	/// <summary>
	/// Same index as the clone array; GetSkillIconFree searches this array.
	/// </summary>
	public DrawSkillIcon[] m_SkillIconObjectArray = new DrawSkillIcon[150];
	/// <summary>
	/// Live grid indexed by field number (0 to 4), then slot (0 to 29); a field number of 5 or more
	/// throws IndexOutOfRangeException.
	/// </summary>
	public DrawSkillIcon[][] m_SkillIconObject = new DrawSkillIcon[5][];
	/// <summary>
	/// Same shape as the live grid; an entry here blocks both new placement and sliding into its
	/// slot until UpdateSkillIcon clears it.
	/// </summary>
	public DrawSkillIcon[][] m_SkillIconObjectErase = new DrawSkillIcon[5][];
	
	
	public DrawSkillIconManager () {

	}
	protected override void Start () {
		base.Start();
		
		for (int ii = 0; ii < m_SkillIconObjectInstance.Length; ii++) {
			m_SkillIconObjectInstance[ii] = Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_GameObjSkillIcon) as GameObject;
			// Setting parent keeps the world position, so the template's local position and scale
			// are applied after reparenting.
			m_SkillIconObjectInstance[ii].transform.parent = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleSkillIcon.transform;
			m_SkillIconObjectInstance[ii].transform.localPosition = Singleton<SceneObjReferGameMain>.Instance.m_GameObjSkillIcon.transform.localPosition;
			m_SkillIconObjectInstance[ii].transform.localScale = Singleton<SceneObjReferGameMain>.Instance.m_GameObjSkillIcon.transform.localScale;
			
			m_SkillIconObjectArray[ii] = m_SkillIconObjectInstance[ii].GetComponent<DrawSkillIcon>();
			
			UnityUtil.SetObjectEnabled(m_SkillIconObjectInstance[ii], true);
		}
		
		for (int ii = 0; ii < m_SkillIconObject.Length; ii++) {
			m_SkillIconObject[ii] = new DrawSkillIcon[30];
			m_SkillIconObjectErase[ii] = new DrawSkillIcon[30];
		}
	}

	/// <summary>
	/// Pass -1 to process every field, or a field number to process only that row; returns true if
	/// any icon was hidden or any live icon remains in the processed rows.
	/// </summary>
	public bool UpdateSkillIcon (int nCheckField = -1) {
		bool bAnim = false;
		
		for (int ii = 0; ii < m_SkillIconObjectErase.Length; ii++) {
			if (null == m_SkillIconObjectErase[ii]) {	continue;	}
			if (nCheckField != -1) {
				if (ii != nCheckField) {	continue;	}
			}
			
			int nMax = m_SkillIconObjectErase[ii].Length;
			for (int jj = 0; jj < nMax; jj++) {
				DrawSkillIcon cDrawSkillIcon = m_SkillIconObjectErase[ii][jj];
				if (null == cDrawSkillIcon) {	continue;	}
				
				// An icon whose animation is still playing stays in the erase grid and is checked
				// again on the next call.
				if (cDrawSkillIcon.ChkSkillIconPlaying()) {	continue;	}
				
				bAnim = true;
				cDrawSkillIcon.SetSkillIconActive(false);
				m_SkillIconObjectErase[ii][jj] = null;
			}
		}
		
		
		bool bPushFlag;
		for (int ii = 0; ii < m_SkillIconObject.Length; ii++) {
			if (null == m_SkillIconObject[ii]) {	continue;	}
			if (nCheckField != -1) {
				if (ii != nCheckField) {	continue;	}
			}
		
			// Example: row [empty, A, B] with no erase entries gives [A, empty, B] after one call
			// and [A, B, empty] after the next, so each gap closes one slot per call.
			bPushFlag = false;
			int nMax = m_SkillIconObject[ii].Length;
			for (int jj = 0; jj < nMax; jj++) {
				if (null == m_SkillIconObject[ii][jj]) {
				
					// An empty slot whose erase slot is still occupied does not accept a sliding
					// icon.
					if (null == m_SkillIconObjectErase[ii][jj]) {
						bPushFlag = true;
					} else {
						bPushFlag = false;
					}
					
				} else {
					bAnim = true;
				
					if (bPushFlag) {
						// jj-1 is never negative here, because the flag is only set after an empty
						// slot earlier in the row.
						m_SkillIconObject[ii][jj-1] = m_SkillIconObject[ii][jj];
						m_SkillIconObject[ii][jj-1].SetSkillIconAnim("SkillIconSlide");
						m_SkillIconObject[ii][jj-1].SetSkillIconPos(ii, jj-1);
						
						m_SkillIconObject[ii][jj] = null;
					}
					bPushFlag = false;
				}
			}
		}
		
		
		return bAnim;
	}
	
	public DrawSkillIcon GetSkillIconFree () {
		for (int ii = 0; ii < m_SkillIconObjectArray.Length; ii++) {
			// Returns the first inactive pooled icon; it stays free until the caller activates it.
			if (m_SkillIconObjectArray[ii].ChkSkillIconActive()) {	continue;	}
			return m_SkillIconObjectArray[ii];
		}
		Debug.LogError("DrawSkillIcon FreeObj None!");
		return null;
	}
	
	public bool AddSkillIcon (BattleSkillReq cSkillReq) {
		
		if (cSkillReq.m_SkillParamFieldNum < 0) {	return false;	}
		
		DrawSkillIcon cDrawSkillIcon = GetSkillIconFree();
		if (null == cDrawSkillIcon) {
			Debug.LogError("AddSkillIcon FreeIcon None!");
			return false;
		}
		
		// First choice: an empty live slot whose fading icon belongs to the same character and
		// field, so the new icon takes its place.
		int nEraseConnectNum = -1;
		for (int ii = 0; ii < m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum].Length; ii++) {
			if (null != m_SkillIconObject[cSkillReq.m_SkillParamFieldNum][ii]) {	continue;	}
			if (null == m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum][ii]) {	continue;	}
			
			if ((m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum][ii].m_SkillParamCharaID != cSkillReq.m_SkillParamCharaNum) ||
				(m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum][ii].m_SkillParamFieldID != cSkillReq.m_SkillParamFieldNum)) {	continue;	}
			
			nEraseConnectNum = ii;
			break;
		}
		
		if (nEraseConnectNum != -1) {
			m_SkillIconObject[cSkillReq.m_SkillParamFieldNum][nEraseConnectNum] = cDrawSkillIcon;
			cDrawSkillIcon.SetSkillIconActive(true);
			// The replace animation on the new icon pairs with the replaced animation on the
			// fading icon below.
			cDrawSkillIcon.SetSkillIconAnim("SkillIconReplace");
			cDrawSkillIcon.SetSkillIconPos(cSkillReq.m_SkillParamFieldNum, nEraseConnectNum);
			cDrawSkillIcon.SetSkillIconParam(cSkillReq.m_SkillParamSkillID, cSkillReq.m_SkillParamCharaNum, cSkillReq.m_SkillParamFieldNum);
			
			DrawSkillIcon cDrawSkillIconErase = m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum][nEraseConnectNum];
			if (null != cDrawSkillIconErase) {
				m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum][nEraseConnectNum].SetSkillIconAnim("SkillIconReplaced");
			}
			return true;
		}
		
		
		
		// Otherwise the first slot that is empty in both grids is used.
		int nAddNum = -1;
		for (int ii = 0; ii < m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum].Length; ii++) {
			if (null != m_SkillIconObject[cSkillReq.m_SkillParamFieldNum][ii]) {	continue;	}
			if (null != m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum][ii]) {	continue;	}
			nAddNum = ii;
			break;
		}
		
		
		if (nAddNum != -1) {
			m_SkillIconObject[cSkillReq.m_SkillParamFieldNum][nAddNum] = cDrawSkillIcon;
			cDrawSkillIcon.SetSkillIconActive(true);
			cDrawSkillIcon.SetSkillIconAnim("SkillIconPush");
			cDrawSkillIcon.SetSkillIconPos(cSkillReq.m_SkillParamFieldNum, nAddNum);
			cDrawSkillIcon.SetSkillIconParam(cSkillReq.m_SkillParamSkillID, cSkillReq.m_SkillParamCharaNum, cSkillReq.m_SkillParamFieldNum);
			return true;
		}
		
		
		// The fetched icon was never activated, so it stays in the pool.
		Debug.LogError("BattleSkill Add Failed , Buffer Over!!");
		return false;
	}
	
	public bool SubSkillIcon (BattleSkillReq cSkillReq, bool bAnim = true) {
		

		// Only the first icon matching character, field and skill is removed.
		for (int ii = 0; ii < m_SkillIconObject[cSkillReq.m_SkillParamFieldNum].Length; ii++) {
			DrawSkillIcon cDrawSkillIcon = m_SkillIconObject[cSkillReq.m_SkillParamFieldNum][ii];
			if (null == cDrawSkillIcon) {	continue;	}
			if ((cDrawSkillIcon.m_SkillParamCharaID != cSkillReq.m_SkillParamCharaNum) ||
				(cDrawSkillIcon.m_SkillParamFieldID != cSkillReq.m_SkillParamFieldNum) ||
				(cDrawSkillIcon.m_SkillParamSkillID != cSkillReq.m_SkillParamSkillID)) {	continue;	}
			
			DrawSkillIcon cDrawSkillIconErase = m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum][ii];
			// An older icon still fading in this slot is hidden at once so the new one can take
			// the erase slot.
			if (null != cDrawSkillIconErase) {
				Debug.LogError("SubSkillIcon Buff Cross! - ");
				cDrawSkillIconErase.SetSkillIconActive(false);
			}
			
			m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum][ii] = cDrawSkillIcon;
			if (bAnim) {
				m_SkillIconObjectErase[cSkillReq.m_SkillParamFieldNum][ii].SetSkillIconAnim("SkillIconDel");
			}
			m_SkillIconObject[cSkillReq.m_SkillParamFieldNum][ii] = null;
			return true;
		}
		
		
		return false;
	}
	
	public bool UseSkillIcon (int nFieldNum) {
		
		if (nFieldNum < 0) {	return false;	}
		
		// Slot 0 is the head of the row, the icon that sliding moves toward.
		if (null == m_SkillIconObject[nFieldNum][0]) {	return false;	}
		
		DrawSkillIcon cDrawSkillIconErase = m_SkillIconObjectErase[nFieldNum][0];
		if (null != cDrawSkillIconErase) {
			cDrawSkillIconErase.SetSkillIconActive(false);
		}
		
		m_SkillIconObjectErase[nFieldNum][0] = m_SkillIconObject[nFieldNum][0];
		m_SkillIconObjectErase[nFieldNum][0].SetSkillIconAnim("SkillIconUse");
		m_SkillIconObject[nFieldNum][0] = null;
		
		return true;
	}
	
	public void ClrSkillIcon () {
		for (int ii = 0; ii < m_SkillIconObject.Length; ii++) {
			for (int jj = 0; jj < m_SkillIconObject[ii].Length; jj++) {
				if (null == m_SkillIconObject[ii][jj]) {	continue;	}
				
				// The icon is deactivated right after its animation is set, so it vanishes without
				// fading; the erase grid is left as it is.
				m_SkillIconObject[ii][jj].SetSkillIconAnim("SkillIconUse");
				m_SkillIconObject[ii][jj].SetSkillIconActive(false);
				m_SkillIconObject[ii][jj] = null;
			}
		}
	}
	
	
	/// <summary>
	/// Search the Specific Element  in SkillIcon and Return the Result of Bool.
	/// </summary>
	/// <returns><c>true</c>, if specific element was chksed, <c>false</c> otherwise.</returns>
	/// <param name="element">Element.</param>
	public bool ChkSpecificElement(int element)
	{
		if (m_SkillIconObject == null)
			return false;
		
		uint skill_id = 0;
		MasterDataSkillActive skill_data = null;
		for (int ii = 0; ii < m_SkillIconObject.Length; ++ii) {
			if (m_SkillIconObject[ii] == null)
				continue;
			
			for (int jj = 0; jj < m_SkillIconObject[ii].Length; ++jj) {
				if (m_SkillIconObject[ii][jj] == null)
					continue;
				
				// If the SkillID isn't 0, try to serch the skill_data.
				if (m_SkillIconObject[ii][jj].m_SkillParamSkillID == 0)
					continue;
				
				skill_id = m_SkillIconObject[ii][jj].m_SkillParamSkillID;
				
				// The result arrives through the out parameter; a null result means no
				// active-skill data exists for the ID.
				InGameUtil.GetMasterDataSkillActiveChached(skill_id, out skill_data);
				
				// Treat as a BUFF
				if (skill_data == null)
					continue;
				
				/// Compare
				if (skill_data.skill_element != element)
					continue;
				
				return true;
			}
		}
		
		return false;
	}
	
}
