/*
 * A debug screen for tuning how each character's card image sits on five display meshes. Start
 * copies each character's texture offset and tiling from master data into tables indexed by master
 * row and display slot, then caches the meshes' materials and the labels. PageSwitchSetting clears
 * the textures and shows row 1 when the page opens, and SetupParty is the one place that changes
 * the shown character and clears the slot selection. Each frame, Update handles paging, slot
 * picking, search and value edits, pushes all five slots to the materials, and refreshes the value
 * labels, which CheckParamMaster colours against the master values. The shown code never writes
 * edited values back to the master data.
 */
using UnityEngine;

/*
	リンカー構成
		LINKER_NEXT			：カード次ページ移動
		LINKER_PREV			：カード前ページ移動
		LINKER_CHARA0
		LINKER_CHARA1
		LINKER_CHARA2
		LINKER_CHARA3
		LINKER_CHARA4
		LINKER_OFFSET_X_ADD	：OFFSET +
		LINKER_OFFSET_X_SUB	：OFFSET -
		LINKER_OFFSET_Y_ADD	：OFFSET +
		LINKER_OFFSET_Y_SUB	：OFFSET -
		LINKER_TILING_ADD	：TILING +
		LINKER_TILING_SUB	：TILING -
		LINKER_OFFSET_X
		LINKER_OFFSET_Y
		LINKER_TILING_X
		LINKER_TILING_Y
		LINKER_OFFSET
		LINKER_TILING
		LINKER_CLEAR		：調整値破棄
		LINKER_INPUT_X
		LINKER_INPUT_Y
		LINKER_INPUT_T
		LINKER_INPUT_ENTER	：調整値設定
		LINKER_INPUT_ID

*/
public class MainMenuSeqDebugPartyOffset : MainMenuSeq
{
	/// <summary>
	/// Indices into m_LinkerObject. Each one names a child object that Start finds by name, and
	/// input is matched by comparing the touched object with these entries.
	/// </summary>
	private const int LINKER_NEXT			= 0;
	private const int LINKER_PREV			= 1;
	private const int LINKER_CHARA0			= 2;
	private const int LINKER_CHARA1			= 3;
	private const int LINKER_CHARA2			= 4;
	private const int LINKER_CHARA3			= 5;
	private const int LINKER_CHARA4			= 6;
	private const int LINKER_OFFSET_X_ADD	= 7;
	private const int LINKER_OFFSET_X_SUB	= 8;
	private const int LINKER_OFFSET_Y_ADD	= 9;
	private const int LINKER_OFFSET_Y_SUB	= 10;
	private const int LINKER_TILING_ADD		= 11;
	private const int LINKER_TILING_SUB		= 12;
	private const int LINKER_OFFSET_X		= 13;
	private const int LINKER_OFFSET_Y		= 14;
	private const int LINKER_TILING_X		= 15;
	private const int LINKER_TILING_Y		= 16;
	private const int LINKER_OFFSET			= 17;
	private const int LINKER_TILING			= 18;
	private const int LINKER_CLEAR			= 19;
	private const int LINKER_INPUT_X		= 20;
	private const int LINKER_INPUT_Y		= 21;
	private const int LINKER_INPUT_T		= 22;
	private const int LINKER_INPUT_ENTER	= 23;
	private const int LINKER_INPUT_ID		= 24;
	/// <summary>
	/// The search button comes after LINKER_INPUT_ID, so LINKER_MAX has to stay one above the
	/// highest index (26 here) for the array to hold it.
	/// </summary>
	private const int LINKER_SERACH_ENTER	= 25;


	// リンカーMAX数
	private const int LINKER_MAX			= 26;
	
	// リンカー配列格納
	private GameObject[] m_LinkerObject			= new GameObject[(int)LINKER_MAX];		// オブジェクトの配列
	
	// エフェクトでの表示削除待ち数
	private int m_DeleteCount = 0;
	/// <summary>
	/// Row index into the master character array for the character now shown. When master data is
	/// present, SetupParty keeps it between 1 and Length-1.
	/// </summary>
	private int m_AccessPartyNum = 0;

	/// <summary>
	/// First material of each of the five display meshes, taken from its renderer in Start. Entry i
	/// matches column i of the adjust tables and m_AssetAutoSet[i].
	/// </summary>
	private Material[]					m_CharaMaterial			= new Material[5];
	/// <summary>
	/// Texture offset per master row and per display slot, in UV units (the master integer divided
	/// by 1000). Columns run opposite to the master field numbers: column 0 holds img_4 and column
	/// 4 holds img_0. The row count is read when the object is created, so master data must already
	/// be loaded then.
	/// </summary>
	private Vector2[ , ]				m_AdjustOffset			= new Vector2[Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length, 5];
	/// <summary>
	/// Texture tiling, laid out like m_AdjustOffset. One master tiling value feeds both x and y,
	/// and every edit in Update changes both together.
	/// </summary>
	private Vector2[ , ]				m_AdjustTiling			= new Vector2[Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length, 5];
	/// <summary>
	/// Components added to the five meshes in Start. SetupParty gives each of them the fix_id of
	/// the shown character.
	/// </summary>
	private AssetAutoSetCharaTexture[]	m_AssetAutoSet			= new AssetAutoSetCharaTexture[5];
	/// <summary>
	/// Display slot picked by touching a mesh: 0 to 4, or -1 when none is picked. At -1 editing is
	/// skipped, the adjust controls are hidden and CheckParamMaster returns at once. SetupParty
	/// sets it back to -1.
	/// </summary>
	private int							m_AdjustAccess			= -1;
	/// <summary>
	/// Value labels that CheckParamMaster colours. The tiling label is the one on the ValueTilingX
	/// object.
	/// </summary>
	private UILabel						m_OffsetLabelX;
	private UILabel						m_OffsetLabelY;
	private UILabel						m_TilingLabel;
	private UILabel						m_IDLabel;
	/// <summary>
	/// Free-text fields read by the enter and search buttons. The ID field also shows the fix_id
	/// after paging.
	/// </summary>
	private UILabel						m_InputOffsetX;
	private UILabel						m_InputOffsetY;
	private UILabel						m_InputTiling;
	private UILabel						m_InputID;

	/// <summary>
	/// Finds the child objects by name, takes each mesh's first material, attaches a texture loader
	/// to each mesh, and builds both adjust tables for every master row. The label lookups at the
	/// end assume those child objects exist.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// リンカー情報を取得
		m_LinkerObject[LINKER_NEXT]			= UnityUtil.GetChildNode(gameObject, "ButtonNext");
		m_LinkerObject[LINKER_PREV]			= UnityUtil.GetChildNode(gameObject, "ButtonPrev");
		m_LinkerObject[LINKER_CHARA0]		= UnityUtil.GetChildNode(gameObject, "CharaMesh01");
		m_LinkerObject[LINKER_CHARA1]		= UnityUtil.GetChildNode(gameObject, "CharaMesh02");
		m_LinkerObject[LINKER_CHARA2]		= UnityUtil.GetChildNode(gameObject, "CharaMesh03");
		m_LinkerObject[LINKER_CHARA3]		= UnityUtil.GetChildNode(gameObject, "CharaMesh04");
		m_LinkerObject[LINKER_CHARA4]		= UnityUtil.GetChildNode(gameObject, "CharaMesh05");
		m_LinkerObject[LINKER_OFFSET_X_ADD]	= UnityUtil.GetChildNode(gameObject, "ButtonSlideOffsetXAdd");
		m_LinkerObject[LINKER_OFFSET_X_SUB]	= UnityUtil.GetChildNode(gameObject, "ButtonSlideOffsetXSub");
		m_LinkerObject[LINKER_OFFSET_Y_ADD]	= UnityUtil.GetChildNode(gameObject, "ButtonSlideOffsetYAdd");
		m_LinkerObject[LINKER_OFFSET_Y_SUB]	= UnityUtil.GetChildNode(gameObject, "ButtonSlideOffsetYSub");
		m_LinkerObject[LINKER_TILING_ADD]	= UnityUtil.GetChildNode(gameObject, "ButtonSlideTilingAdd");
		m_LinkerObject[LINKER_TILING_SUB]	= UnityUtil.GetChildNode(gameObject, "ButtonSlideTilingSub");
		m_LinkerObject[LINKER_OFFSET_X]		= UnityUtil.GetChildNode(gameObject, "ValueOffsetX");
		m_LinkerObject[LINKER_OFFSET_Y]		= UnityUtil.GetChildNode(gameObject, "ValueOffsetY");
		m_LinkerObject[LINKER_TILING_X]		= UnityUtil.GetChildNode(gameObject, "ValueTilingX");
		m_LinkerObject[LINKER_TILING_Y]		= UnityUtil.GetChildNode(gameObject, "ValueTilingY");
		m_LinkerObject[LINKER_OFFSET]		= UnityUtil.GetChildNode(gameObject, "ValueOffset");
		m_LinkerObject[LINKER_TILING]		= UnityUtil.GetChildNode(gameObject, "ValueTiling");
		m_LinkerObject[LINKER_CLEAR]		= UnityUtil.GetChildNode(gameObject, "ButtonOffsetClear");
		m_LinkerObject[LINKER_INPUT_X]		= UnityUtil.GetChildNode(gameObject, "InputOffsetX");
		m_LinkerObject[LINKER_INPUT_Y]		= UnityUtil.GetChildNode(gameObject, "InputOffsetY");
		m_LinkerObject[LINKER_INPUT_T]		= UnityUtil.GetChildNode(gameObject, "InputTiling");
		m_LinkerObject[LINKER_INPUT_ENTER]	= UnityUtil.GetChildNode(gameObject, "ButtonOffsetEnter");
		m_LinkerObject[LINKER_SERACH_ENTER]	= UnityUtil.GetChildNode(gameObject, "ButtonSerachEnter");
		m_LinkerObject[LINKER_INPUT_ID]		= UnityUtil.GetChildNode(gameObject, "InputID");

		// A missing mesh leaves its material slot null. Update, SetupParty and DestroyObject use
		// all five materials without a null check, so all five meshes are expected to be present.
		if (m_LinkerObject[LINKER_CHARA0] != null)
		{
			m_CharaMaterial[0]				= m_LinkerObject[LINKER_CHARA0].renderer.materials[0];
		}
		if (m_LinkerObject[LINKER_CHARA1] != null)
		{
			m_CharaMaterial[1]				= m_LinkerObject[LINKER_CHARA1].renderer.materials[0];
		}
		if (m_LinkerObject[LINKER_CHARA2] != null)
		{
			m_CharaMaterial[2]				= m_LinkerObject[LINKER_CHARA2].renderer.materials[0];
		}
		if (m_LinkerObject[LINKER_CHARA3] != null)
		{
			m_CharaMaterial[3]				= m_LinkerObject[LINKER_CHARA3].renderer.materials[0];
		}
		if (m_LinkerObject[LINKER_CHARA4] != null)
		{
			m_CharaMaterial[4]				= m_LinkerObject[LINKER_CHARA4].renderer.materials[0];
		}
		if (m_LinkerObject[LINKER_CHARA0] != null)
		{
			m_AssetAutoSet[0]				= m_LinkerObject[LINKER_CHARA0].AddComponent< AssetAutoSetCharaTexture >();
		}
		if (m_LinkerObject[LINKER_CHARA1] != null)
		{
			m_AssetAutoSet[1]				= m_LinkerObject[LINKER_CHARA1].AddComponent< AssetAutoSetCharaTexture >();
		}
		if (m_LinkerObject[LINKER_CHARA2] != null)
		{
			m_AssetAutoSet[2]				= m_LinkerObject[LINKER_CHARA2].AddComponent< AssetAutoSetCharaTexture >();
		}
		if (m_LinkerObject[LINKER_CHARA3] != null)
		{
			m_AssetAutoSet[3]				= m_LinkerObject[LINKER_CHARA3].AddComponent< AssetAutoSetCharaTexture >();
		}
		if (m_LinkerObject[LINKER_CHARA4] != null)
		{
			m_AssetAutoSet[4]				= m_LinkerObject[LINKER_CHARA4].AddComponent< AssetAutoSetCharaTexture >();
		}
		
		// Master stores offsets as integers in thousandths. For example, an img_4_offsetX of 250
		// becomes 0.25 in column 0, and img_0 goes to column 4.
		for (int nCnt = 0; nCnt < Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length; nCnt++)
		{
			m_AdjustOffset[nCnt, 0] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_4_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_4_offsetY * 0.001f );
			m_AdjustOffset[nCnt, 1] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_3_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_3_offsetY * 0.001f );
			m_AdjustOffset[nCnt, 2] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_2_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_2_offsetY * 0.001f );
			m_AdjustOffset[nCnt, 3] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_1_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_1_offsetY * 0.001f );
			m_AdjustOffset[nCnt, 4] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_0_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_0_offsetY * 0.001f );
		}
		
		// A single tiling integer gives a square scale. For example, an img_0_tiling of 1000
		// becomes (1.0, 1.0) in column 4.
		for (int nCnt = 0; nCnt < Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length; nCnt++)
		{
			m_AdjustTiling[nCnt, 0] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_4_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_4_tiling * 0.001f );
			m_AdjustTiling[nCnt, 1] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_3_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_3_tiling * 0.001f );
			m_AdjustTiling[nCnt, 2] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_2_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_2_tiling * 0.001f );
			m_AdjustTiling[nCnt, 3] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_1_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_1_tiling * 0.001f );
			m_AdjustTiling[nCnt, 4] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_0_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nCnt].img_0_tiling * 0.001f );
		}
		
		// Only the x tiling label is kept, because x and y tiling always hold the same value.
		m_OffsetLabelX	= m_LinkerObject[LINKER_OFFSET_X].GetComponent<UILabel>();
		m_OffsetLabelY	= m_LinkerObject[LINKER_OFFSET_Y].GetComponent<UILabel>();
		m_TilingLabel	= m_LinkerObject[LINKER_TILING_X].GetComponent<UILabel>();

		m_InputOffsetX	= m_LinkerObject[LINKER_INPUT_X].GetComponent<UILabel>();
		m_InputOffsetY	= m_LinkerObject[LINKER_INPUT_Y].GetComponent<UILabel>();
		m_InputTiling	= m_LinkerObject[LINKER_INPUT_T].GetComponent<UILabel>();
		m_InputID		= m_LinkerObject[LINKER_INPUT_ID].GetComponent<UILabel>();
	}

	/// <summary>
	/// Runs each frame. It does nothing while the page is switching, while asset bundles are
	/// loading, or before the 2D input manager exists. Otherwise the order is: paging, slot
	/// picking, search, edits, then pushing all slots to the materials, refreshing the labels and
	/// checking against master.
	/// </summary>
	public void Update()
	{
		if( !PageSwitchUpdate() ){
			return;
		}
		
		if( Singleton<AssetBundleManager>.Instance != null && Singleton<AssetBundleManager>.Instance.ChkLoading() == true ){
			return;
		}
		
		if( Input2DManager.Instance == null ){
			return;
		}

		// Paging reacts only on a release while m_TouchObjectReleaseEqualTriger is set. SetupParty
		// wraps the row, and the ID field is refilled with the new row's fix_id so that a later
		// search starts from it.
		if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){
			// カード移動左
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_NEXT]){
				m_AccessPartyNum = SetupParty( m_AccessPartyNum + 1 );
				m_InputID.text = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].fix_id.ToString();
			}
			
			// カード移動右
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PREV]){
				m_AccessPartyNum = SetupParty( m_AccessPartyNum - 1 );
				m_InputID.text = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].fix_id.ToString();
			}
		}
		
		// Touching a mesh picks its slot for editing. A touch anywhere else keeps the current
		// choice.
		if( Input2DManager.Instance.m_TouchObject != null ){
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_CHARA0]){
				m_AdjustAccess = 0;
			}
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_CHARA1]){
				m_AdjustAccess = 1;
			}
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_CHARA2]){
				m_AdjustAccess = 2;
			}
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_CHARA3]){
				m_AdjustAccess = 3;
			}
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_CHARA4]){
				m_AdjustAccess = 4;
			}
		}
		
		// The field holds a fix_id, not a row. GetFixID turns it into a row index (1 when nothing
		// matches), and SetupParty then applies its wrap. Text that is not a number only logs an
		// error and the page stays put.
		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SERACH_ENTER]){
			try{
				int id = GetFixID( int.Parse( m_InputID.text ));
				m_AccessPartyNum = SetupParty( id );
			}catch( System.FormatException ){
				Debug.LogError("ID is None!!");
			}
		}
		
		// Held buttons change the picked slot by 0.001 on every frame in which the button is the
		// touched object, so 30 frames of holding move the value by 0.03. The SUB buttons raise
		// the value and the ADD buttons lower it.
		if( m_AdjustAccess != -1 ){
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_OFFSET_X_SUB]){
				m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].x += 0.001f;
			}
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_OFFSET_X_ADD]){
				m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].x -= 0.001f;
			}
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_OFFSET_Y_SUB]){
				m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].y += 0.001f;
			}
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_OFFSET_Y_ADD]){
				m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].y -= 0.001f;
			}
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_TILING_SUB]){
				m_AdjustTiling[m_AccessPartyNum, m_AdjustAccess].x += 0.001f;
				m_AdjustTiling[m_AccessPartyNum, m_AdjustAccess].y += 0.001f;
			}
			
			if(Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_TILING_ADD]){
				m_AdjustTiling[m_AccessPartyNum, m_AdjustAccess].x -= 0.001f;
				m_AdjustTiling[m_AccessPartyNum, m_AdjustAccess].y -= 0.001f;
			}
			
			// クリア
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_CLEAR] ){
				if( Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){
					AdjustClear();
				}
			}
			
			// エンター
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_INPUT_ENTER]){
				try{
					m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].x = float.Parse( m_InputOffsetX.text );
				}catch( System.FormatException ){
					Debug.LogError("X:No Value!");
				}
				try{
					m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].y = float.Parse( m_InputOffsetY.text );
				}catch( System.FormatException ){
					Debug.LogError("Y:No Value!");
				}
				try{
					m_AdjustTiling[m_AccessPartyNum, m_AdjustAccess].x = float.Parse( m_InputTiling.text );
					// The single tiling field sets x and y to the same number, keeping the two
					// axes equal.
					m_AdjustTiling[m_AccessPartyNum, m_AdjustAccess].y = float.Parse( m_InputTiling.text );
				}catch( System.FormatException ){
					Debug.LogError("Scale:No Value!");
				}
			}
		}

		// All five slots of the shown row are pushed to their materials every frame, not just the
		// edited one, so edits and row changes show up on the next frame.
		m_CharaMaterial[0].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 0]);
		m_CharaMaterial[1].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 1]);
		m_CharaMaterial[2].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 2]);
		m_CharaMaterial[3].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 3]);
		m_CharaMaterial[4].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 4]);
		
		m_CharaMaterial[0].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 0]);
		m_CharaMaterial[1].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 1]);
		m_CharaMaterial[2].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 2]);
		m_CharaMaterial[3].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 3]);
		m_CharaMaterial[4].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 4]);
		
		// Each label shows its sign and then the absolute value to three decimals, built digit by
		// digit and truncated rather than rounded. For example, x = -0.125 gives an absolute value
		// of 0.125 and then "0." + 1 + 2 + 5, which makes "X:-0.125".
		if( m_AdjustAccess != -1 ){
			float xOffset = m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].x;
			float yOffset = m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].y;
			float xTiling = m_AdjustTiling[m_AccessPartyNum, m_AdjustAccess].x;
			
			if( xOffset < 0 ){
				xOffset *= -1f;
			}
			if( yOffset < 0 ){
				yOffset *= -1f;
			}
			if( xTiling < 0 ){
				xTiling *= -1f;
			}
			
			string strOffsetX = "X:" + (m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].x < 0.0f ? "-" : string.Empty);
			string strOffsetY = "Y:" + (m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].y < 0.0f ? "-" : string.Empty);
			string strTiling = " :" + (m_AdjustTiling[m_AccessPartyNum, m_AdjustAccess].x < 0.0f ? "-" : string.Empty);
			// The integer part is printed whole, so a value of 12.5 shows as 12.500.
			strOffsetX += (int)xOffset + ".";
			strOffsetX += (int)((xOffset * 10) % 10);
			strOffsetX += (int)((xOffset * 100) % 10);
			strOffsetX += (int)((xOffset * 1000) % 10);
			strOffsetY += (int)yOffset + ".";
			strOffsetY += (int)((yOffset * 10) % 10);
			strOffsetY += (int)((yOffset * 100) % 10);
			strOffsetY += (int)((yOffset * 1000) % 10);
			strTiling += (int)xTiling + ".";
			strTiling += (int)((xTiling * 10) % 10);
			strTiling += (int)((xTiling * 100) % 10);
			strTiling += (int)((xTiling * 1000) % 10);

			// The adjust buttons and value labels are visible only while a slot is picked.
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_X], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_Y], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_X], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_Y], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_X_ADD], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_X_SUB], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_Y_ADD], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_Y_SUB], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_ADD], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_SUB], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING], true);

			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_OFFSET_X], strOffsetX);
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_OFFSET_Y], strOffsetY);
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_TILING_X], strTiling);
			// Tiling x and y always match, so the y label is blanked and only the x label carries
			// a number.
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_TILING_Y], " ");
		}else{
			// With no slot picked, every adjust control is hidden again each frame.
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_X], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_Y], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_X], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_Y], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_X_ADD], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_X_SUB], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_Y_ADD], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_Y_SUB], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_ADD], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_SUB], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING], false);
		}

		// 設定値チェック
		CheckParamMaster();
	}
	
	// 調整値破棄
	void AdjustClear(){
		// Uses the same img_(4-slot) mapping and the same 1/1000 scaling as Start, so the picked
		// slot reads exactly as it did after loading. A value of -1 matches no case and changes
		// nothing.
		switch(m_AdjustAccess)
		{
		case 0:
			m_AdjustOffset[m_AccessPartyNum, 0] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_4_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_4_offsetY * 0.001f );
			m_AdjustTiling[m_AccessPartyNum, 0] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_4_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_4_tiling * 0.001f );
			break;
		case 1:
			m_AdjustOffset[m_AccessPartyNum, 1] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_3_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_3_offsetY * 0.001f );
			m_AdjustTiling[m_AccessPartyNum, 1] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_3_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_3_tiling * 0.001f );
			break;
		case 2:
			m_AdjustOffset[m_AccessPartyNum, 2] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_2_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_2_offsetY * 0.001f );
			m_AdjustTiling[m_AccessPartyNum, 2] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_2_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_2_tiling * 0.001f );
			break;
		case 3:
			m_AdjustOffset[m_AccessPartyNum, 3] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_1_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_1_offsetY * 0.001f );
			m_AdjustTiling[m_AccessPartyNum, 3] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_1_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_1_tiling * 0.001f );
			break;
		case 4:
			m_AdjustOffset[m_AccessPartyNum, 4] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_0_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_0_offsetY * 0.001f );
			m_AdjustTiling[m_AccessPartyNum, 4] = new Vector2( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_0_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_0_tiling * 0.001f );
			break;
		}
	}
	
	// 設定値チェック
	void CheckParamMaster()
	{
		// Runs only while a slot is picked, after all edits for the frame.
		if( m_AdjustAccess == -1 ){
			return;
		}
		
		// These hold the raw master integers, in thousandths, for the picked slot of the shown
		// row.
		int OffsetX = 0;
		int OffsetY = 0;
		int Tiling = 0;
		
		switch(m_AdjustAccess)
		{
		case 0:
			OffsetX = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_4_offsetX;
			OffsetY = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_4_offsetY;
			Tiling = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_4_tiling;
			break;
		case 1:
			OffsetX = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_3_offsetX;
			OffsetY = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_3_offsetY;
			Tiling = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_3_tiling;
			break;
		case 2:
			OffsetX = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_2_offsetX;
			OffsetY = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_2_offsetY;
			Tiling = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_2_tiling;
			break;
		case 3:
			OffsetX = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_1_offsetX;
			OffsetY = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_1_offsetY;
			Tiling = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_1_tiling;
			break;
		case 4:
			OffsetX = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_0_offsetX;
			OffsetY = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_0_offsetY;
			Tiling = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessPartyNum].img_0_tiling;
			break;
		}
		
		// The current value is scaled back by 1000 and truncated to an int before comparing. A
		// value of 0.25 gives 250, which matches a master 250 and shows white. Typing 0.5 gives
		// 500, which differs and shows red. Red therefore marks a slot whose value no longer
		// matches master data.
		if( (int)(m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].x * 1000) == OffsetX ){
			m_OffsetLabelX.color = new Color(255,255,255);
		}else{
			m_OffsetLabelX.color = new Color(255,0,0);
		}
		
		if( (int)(m_AdjustOffset[m_AccessPartyNum, m_AdjustAccess].y * 1000) == OffsetY ){
			m_OffsetLabelY.color = new Color(255,255,255);
		}else{
			m_OffsetLabelY.color = new Color(255,0,0);
		}
		
		// Only the x tiling is checked, since y always equals it.
		if( (int)(m_AdjustTiling[m_AccessPartyNum, m_AdjustAccess].x * 1000) == Tiling ){
			m_TilingLabel.color = new Color(255,255,255);
		}else{
			m_TilingLabel.color = new Color(255,0,0);
		}
	}
	
	/**
	 * ページ切り替え処理中のフラグ設定
	 */
	protected override void PageSwitchSetting(bool bActive,bool bBack)
	{
		// The textures on all five materials are cleared on every switch, whether the page is
		// opening or closing. Only when the page becomes active does it show row 1 and put "1" in
		// the search field.
		base.PageSwitchSetting(bActive, bBack);

		// 表示リソースの破棄
		DestroyObject();
		
		if(bActive != true)
		{
			return;
		}
		
		m_AccessPartyNum = SetupParty( 1 );
		m_InputID.text = "1";
	}
	
	private void DestroyObject()
	{
		// Removes the main texture from each material. All five material slots must be assigned.
		for( int i = 0 ; i < m_CharaMaterial.Length ; i++ )
		{
			m_CharaMaterial[i].SetTexture("_MainTex", null);
		}
	}
	
	// IDからEnumValue取得
	private int GetFixID(int nAccess)
	{
		// A linear search that returns the first row whose fix_id equals the argument. When none
		// matches, it logs an error and returns 1.
		for(int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length; i++)
		{
			if(Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[i].fix_id == nAccess)
			{
				return i;
			}
		}
		
		Debug.LogError("ID is None!");
		return 1;
	}
	
	// キャラクター情報のセット
	private int SetupParty(int nAccess)
	{
		// Returns -1 when master data is missing or empty. Otherwise it returns the wrapped row
		// index, which the callers store in m_AccessPartyNum.
		if( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara == null ||
			Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length <= 0 )
		{
			return -1;
		}
		
		// アクセス中のリソースを破棄する
		if( Singleton<AssetBundleManager>.Instance != null && Singleton<AssetBundleManager>.Instance.ChkLoading() == false ){
			Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
		}
		
		// Row 0 is never shown. An index at or above Length becomes 1, and an index at or below 0
		// becomes Length-1. With Length 10, paging forward from 9 gives 10 and then 1, and paging
		// back from 1 gives 0 and then 9.
		if( nAccess >= Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length ){
			nAccess = 1;
		}
		if( nAccess <= 0 ){
			nAccess = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length - 1;
		}
		
		MasterDataParamChara charaData = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nAccess];
		
		// A null row returns -1 before anything on screen changes.
		if(charaData == null)
		{
			return -1;
		}
		
		// All five loaders are given the same character's fix_id. A null loader, left by a missing
		// mesh, is skipped.
		if( m_AssetAutoSet[0] != null ){
			m_AssetAutoSet[0].SetCharaID(charaData.fix_id);
		}
		
		if( m_AssetAutoSet[1] != null ){
			m_AssetAutoSet[1].SetCharaID(charaData.fix_id);
		}
		
		if( m_AssetAutoSet[2] != null ){
			m_AssetAutoSet[2].SetCharaID(charaData.fix_id);
		}
		
		if( m_AssetAutoSet[3] != null ){
			m_AssetAutoSet[3].SetCharaID(charaData.fix_id);
		}
		
		if( m_AssetAutoSet[4] != null ){
			m_AssetAutoSet[4].SetCharaID(charaData.fix_id);
		}
		
		// The name label is looked up by name on every call and shows the fix_id and name of the
		// new row.
		GameObject LinkerName = UnityUtil.GetChildNode(gameObject, "CharaName");
		UnityUtil.SetUILabelValue(LinkerName, "No." + charaData.fix_id + " , " + charaData.name );
		
		// Changing character drops the slot selection and hides the adjust controls, so the next
		// edit needs a fresh touch on a mesh.
		m_AdjustAccess = -1;
		
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_X], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_Y], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_X], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_Y], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_X_ADD], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_X_SUB], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_Y_ADD], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET_Y_SUB], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_ADD], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING_SUB], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_OFFSET], false);
		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_TILING], false);

		// The alpha0 texture from Resources is set on all five materials when it loads. If it
		// fails to load, the earlier textures stay in place.
		Texture texture = Resources.Load("CardDM/Texture/alpha0") as Texture;
		if(texture != null)
		{
			m_CharaMaterial[0].SetTexture("_MainTex", texture);
			m_CharaMaterial[1].SetTexture("_MainTex", texture);
			m_CharaMaterial[2].SetTexture("_MainTex", texture);
			m_CharaMaterial[3].SetTexture("_MainTex", texture);
			m_CharaMaterial[4].SetTexture("_MainTex", texture);
		}
		// m_AccessPartyNum still holds the previous row at this point, because callers store the
		// return value afterward. Update applies the new row's values on its next pass.
		m_CharaMaterial[0].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 0]);
		m_CharaMaterial[1].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 1]);
		m_CharaMaterial[2].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 2]);
		m_CharaMaterial[3].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 3]);
		m_CharaMaterial[4].SetTextureOffset("_MainTex", m_AdjustOffset[m_AccessPartyNum, 4]);
		
		m_CharaMaterial[0].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 0]);
		m_CharaMaterial[1].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 1]);
		m_CharaMaterial[2].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 2]);
		m_CharaMaterial[3].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 3]);
		m_CharaMaterial[4].SetTextureScale("_MainTex", m_AdjustTiling[m_AccessPartyNum, 4]);
		
		// The wrapped index, not the requested one, goes back to the caller.
		return nAccess;
	}
}
