/*
 * Drives an in-game skill window for one party member, chosen by index. Open shows the window
 * group, caches the two tab collision objects, resets the tabs to the skill page and sets a
 * refresh flag with the index; Close clears both and hides the group. Update runs each frame: it
 * switches tabs when a cached tab collision is the released touch object, rebuilds the skill,
 * leader and link pages from master data once per refresh request, and then re-evaluates the
 * limit-break skill every frame to choose which button state to show. Releasing the enabled
 * limit-break button under the right conditions sets isActivate.
 */
using UnityEngine;

public class InGameSkillWindow : Singleton<InGameSkillWindow> {
    /// <summary>
    /// Party slot index into InGameManager.m_PlayerPartyChara; -1 means no character is selected,
    /// which makes Update return at once and is also the value Close restores.
    /// </summary>
    private int m_CharaIdx = -1;
    private enum ESTATE : int {
        eIDLE = 0,
        eOPEN,
    };

    /// <summary>
    /// One-shot rebuild request for the static pages, set by Open and cleared only after a complete
    /// rebuild or by Close; if a required page object is missing, Update returns before clearing
    /// it, so the rebuild is retried on the next frame.
    /// </summary>
    private bool m_WindowUpdate = false;
    /// <summary>
    /// Sized by eTAB_MAX (2) and indexed by ETAB; filled only when Open shows a hidden window, and
    /// compared by reference against the released touch object in Update. Entries stay null until
    /// the first Open, but Update does not reach the tab check then because the index is still -1.
    /// </summary>
    private GameObject[] m_acTabCollision = new GameObject[(int)ETAB.eTAB_MAX];

    /// <summary>
    /// Values double as array indices into m_acTabCollision; eTAB_MAX is the slot count, not a tab.
    /// </summary>
    private enum ETAB : int {
        eTAB_UNITSKILL = 0,
        eTAB_UNITLINK,
        eTAB_MAX
    };

    /// <summary>
    /// Set to true in Update when the limit-break button is released in an allowed phase; this
    /// class never sets it back to false, only the public setter can.
    /// </summary>
    private bool m_Activate;
    public bool isActivate {
        get { return m_Activate; }
        set { m_Activate = value; }
    }
	/// <summary>
	/// Read-only view of the selected party index, -1 while the window is closed.
	/// </summary>
	public  int charaIdx{ get { return m_CharaIdx; }}
    /// <summary>
    /// Reports the scene's window group state rather than any field here, so it follows whatever
    /// enables or disables that object; a missing reference reads as not active.
    /// </summary>
    public bool isActive {
        get {
            GameObject objWindow = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupSkillWindow;
		    if (objWindow == null) {
                return false;
            }
            return UnityUtil.ChkObjectEnabled(objWindow);
        }
    }

    /// <summary>
    /// Palette colours resolved once in Start; before Start runs they hold the default Color value,
    /// so anything drawn earlier would use it.
    /// </summary>
    private Color m_cColorActiveSkill;
    private Color m_cColorLeaderSkill;
    private Color m_cColorPassiveSkill;
    private Color m_cColorLimitBrakeSkill;
    private Color m_cColorGray;
    private Color m_cColorGrayTab;
    private Color m_cColorWhite;
    private Color m_cColorLightBlue;

    /// <summary>
    /// Calls the base Start before resolving the palette so the singleton setup runs first; the
    /// four skill-kind colours tint titles, names and name lines by skill type.
    /// </summary>
    protected override void Start() {
        base.Start();

        m_cColorGray = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);
        m_cColorGrayTab = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY_TAB);
        m_cColorWhite = ColorUtil.GetColor(APP_COLOR.LABEL_WHITE);
        m_cColorLightBlue = ColorUtil.GetColor(APP_COLOR.LABEL_LIGHT_BLUE);

        m_cColorActiveSkill = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
        m_cColorLeaderSkill = ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE2);
        m_cColorPassiveSkill = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW2);
        m_cColorLimitBrakeSkill = ColorUtil.GetColor(APP_COLOR.LABEL_PINK);
    }

	/// <summary>
	/// Per-frame order matters: manager guards, tab handling, the optional one-shot page rebuild,
	/// then the limit-break section, which is refreshed every frame because turns, SP and status
	/// change during play.
	/// </summary>
	public  void	Update()
	{

        // Any missing manager, for example while the scene is still loading, skips the whole frame
        // including tab input.
        if (Singleton<InGameManager>.Instance == null ||
             Singleton<BattleManager>.Instance == null ||
             Singleton<SceneObjReferGameMain>.Instance == null ||
             Input2DManager.Instance == null) return;

        SceneObjReferGameMain sorgm = Singleton<SceneObjReferGameMain>.Instance;
        InGameManager igm = Singleton<InGameManager>.Instance;
        BattleManager bm = Singleton<BattleManager>.Instance;
		if( m_CharaIdx == -1 ){
            return;
        }
		
        // The index is not range-checked here; it relies on Open being given a valid party slot.
        CharaOnce cochara = igm.m_PlayerPartyChara[m_CharaIdx];
        if (cochara == null) {
            return;
        }

        MasterDataParamChara mdpcochara = cochara.m_CharaMasterDataParam;
        if (mdpcochara == null) {
            return;
        }

        // While the tutorial is unfinished both tabs ignore taps, so the page cannot be switched.
        bool isAbleTab = true;
        if (Singleton<TutorialManager>.HasInstance) {
            if (!Singleton<TutorialManager>.Instance.TutorialChkAllFinish()) {
                isAbleTab = false;
            }
        }

        bool isPlaySe = false;
        // The sound flag is true only if the link page was visible before the switch, so tapping
        // the tab that is already showing recolours nothing visible and plays no sound. Example:
        // link page shown, tap skill tab, so isPlaySe is true and the pages swap.
        if (Input2DManager.Instance.m_TouchObjectRelease == m_acTabCollision[(int)ETAB.eTAB_UNITSKILL] && isAbleTab) {
            isPlaySe = UnityUtil.ChkObjectEnabled(sorgm.m_UIInstanceSkillPageUnitLink);
            
            UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(sorgm.m_UIInstanceGroupSkillWindow, "tab_unitskill"), "Button"), m_cColorWhite);
            UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(sorgm.m_UIInstanceGroupSkillWindow, "tab_unitskill"), "Text"), m_cColorWhite);
            UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(sorgm.m_UIInstanceGroupSkillWindow, "tab_unitlink"), "Button"), m_cColorGrayTab);
            UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(sorgm.m_UIInstanceGroupSkillWindow, "tab_unitlink"), "Text"), m_cColorGray);
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillPageUnitSkill, true);
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillPageUnitLink, false);
        }
        // Mirror of the skill-tab branch; only one of the two can match in a frame because they
        // compare against different objects.
        if (Input2DManager.Instance.m_TouchObjectRelease == m_acTabCollision[(int)ETAB.eTAB_UNITLINK] && isAbleTab) {
            isPlaySe = UnityUtil.ChkObjectEnabled(sorgm.m_UIInstanceSkillPageUnitSkill);
            
            UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(sorgm.m_UIInstanceGroupSkillWindow, "tab_unitskill"), "Button"), m_cColorGrayTab);
            UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(sorgm.m_UIInstanceGroupSkillWindow, "tab_unitskill"), "Text"), m_cColorGray);
            UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(sorgm.m_UIInstanceGroupSkillWindow, "tab_unitlink"), "Button"), m_cColorWhite);
            UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(sorgm.m_UIInstanceGroupSkillWindow, "tab_unitlink"), "Text"), m_cColorWhite);
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillPageUnitSkill, false);
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillPageUnitLink, true);
        }
        if (isPlaySe) {
            SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
        }

        // Rebuild of the skill page, leader skill and link page; it runs only on frames after Open
        // or a character switch.
        if (m_WindowUpdate) {
            // All-or-nothing guard: a return here leaves the whole of Update, so the limit-break
            // section is skipped too, and m_WindowUpdate stays set so the rebuild is tried again
            // next frame.
            if (sorgm.m_UIInstanceSkill1Title == null ||
                 sorgm.m_UIInstanceSkill2Title == null ||
                 sorgm.m_UIInstanceSkill1Name == null ||
                 sorgm.m_UIInstanceSkill2Name == null ||
                 sorgm.m_UIInstanceSkill1NameLine == null ||
                 sorgm.m_UIInstanceSkill2NameLine == null ||
                 sorgm.m_UIInstanceSkill1Detail == null ||
                 sorgm.m_UIInstanceSkill2Detail == null ||
                 sorgm.m_UIInstanceSkill1Cost1 == null ||
                 sorgm.m_UIInstanceSkill1Cost2 == null ||
                 sorgm.m_UIInstanceSkill1Cost3 == null ||
                 sorgm.m_UIInstanceSkill1Cost4 == null ||
                 sorgm.m_UIInstanceSkill1Cost5 == null ||
                 sorgm.m_UIInstanceSkill2Cost1 == null ||
                 sorgm.m_UIInstanceSkill2Cost2 == null ||
                 sorgm.m_UIInstanceSkill2Cost3 == null ||
                 sorgm.m_UIInstanceSkill2Cost4 == null ||
                 sorgm.m_UIInstanceSkill2Cost5 == null ||
                 sorgm.m_UIInstanceSkill2Title == null ||
                 sorgm.m_UIInstanceSkillLeaderName == null ||
                 sorgm.m_UIInstanceSkillLeaderDetail == null ||
                 sorgm.m_UIInstanceSkillLBSDetail == null ||
                 sorgm.m_UIInstanceSkillLBSCost == null ||
                 sorgm.m_UIInstanceSkillLBSButtonONCollide == null ||
                 sorgm.m_UIInstanceSkillLBSButtonONLabel == null ||
                 sorgm.m_UIInstanceSkillLBSButtonOFFLabel == null) {
                return;
            }

			// Element codes 1 to 6 each pick an icon sprite; any other code leaves the name empty,
			// which is what gets passed to the atlas setter.
			string spriteName = string.Empty;
			switch(mdpcochara.element){
				case 1:
					spriteName = "chara_detail_elem_mu";
					break;

				case 2:
					spriteName = "chara_detail_elem_hi";
					break;

				case 3:
					spriteName = "chara_detail_elem_mizu";
					break;

				case 5:
					spriteName = "chara_detail_elem_yami";
					break;

				case 4:
					spriteName = "chara_detail_elem_hikari";
					break;

				case 6:
					spriteName = "chara_detail_elem_kaze";
					break;
			}
			UnityUtil.SetUIAtlasSprite(sorgm.m_UIInstanceSkillEelement, spriteName);

			// Gathers the per-slot objects so the loop below can index them. The cost array is two
			// rows of five flattened: skill i uses indices i*5 to i*5+4, so the third cost of the
			// second skill is index 7.
			GameObject[] aobjSkillTitle = new GameObject[2];
            GameObject[] aobjSkillName = new GameObject[2];
            GameObject[] aobjSkillNameLine = new GameObject[2];
            GameObject[] aobjSkillDetail = new GameObject[2];
            GameObject[] aobjNeedElementString = new GameObject[10];
			aobjSkillTitle[0] = sorgm.m_UIInstanceSkill1Title;
            
			aobjSkillTitle[1] = sorgm.m_UIInstanceSkill2Title;
			aobjSkillName[0] = sorgm.m_UIInstanceSkill1Name;
			aobjSkillName[1] = sorgm.m_UIInstanceSkill2Name;
			aobjSkillNameLine[0] = sorgm.m_UIInstanceSkill1NameLine;
			aobjSkillNameLine[1] = sorgm.m_UIInstanceSkill2NameLine;
			aobjSkillDetail[0] = sorgm.m_UIInstanceSkill1Detail;
			aobjSkillDetail[1] = sorgm.m_UIInstanceSkill2Detail;
			aobjNeedElementString[0] = sorgm.m_UIInstanceSkill1Cost1;
			aobjNeedElementString[1] = sorgm.m_UIInstanceSkill1Cost2;
			aobjNeedElementString[2] = sorgm.m_UIInstanceSkill1Cost3;
			aobjNeedElementString[3] = sorgm.m_UIInstanceSkill1Cost4;
			aobjNeedElementString[4] = sorgm.m_UIInstanceSkill1Cost5;
			aobjNeedElementString[5] = sorgm.m_UIInstanceSkill2Cost1;
			aobjNeedElementString[6] = sorgm.m_UIInstanceSkill2Cost2;
			aobjNeedElementString[7] = sorgm.m_UIInstanceSkill2Cost3;
			aobjNeedElementString[8] = sorgm.m_UIInstanceSkill2Cost4;
			aobjNeedElementString[9] = sorgm.m_UIInstanceSkill2Cost5;

            MasterDataSkillActive mdactiveskill = null;
			{
				// Slot 0 reads skill_active0 and slot 1 reads skill_active1; the same variable is
				// reused, so each pass overwrites the previous lookup.
				for(int i = 0; i < 2; i++){
					if(i == 0){
						mdactiveskill = MasterDataUtil.GetActiveSkillParamFromID(mdpcochara.skill_active0);
					}else
					if(i == 1){
						mdactiveskill = MasterDataUtil.GetActiveSkillParamFromID(mdpcochara.skill_active1);
                    }
					
					// Slot visibility follows whether the lookup found a skill.
					if (mdactiveskill != null) {
                        UnityUtil.SetObjectEnabled(aobjSkillTitle[i], true);
						UnityUtil.SetObjectEnabled(aobjSkillName[i], true);
						UnityUtil.SetObjectEnabled(aobjSkillDetail[i], true);
						UnityUtil.SetObjectEnabled(aobjSkillNameLine[i], true);
					} else {
                        UnityUtil.SetObjectEnabled(aobjSkillTitle[i], false);
						UnityUtil.SetObjectEnabled(aobjSkillName[i], false);
						UnityUtil.SetObjectEnabled(aobjSkillDetail[i], false);
						UnityUtil.SetObjectEnabled(aobjSkillNameLine[i], false);
					}

					// The components are fetched and written even when the slot was just hidden,
					// so a hidden slot still gets its title, colour and "-" name.
					UILabel uilbtitle = aobjSkillTitle[i].GetComponent<UILabel>(), uilbname = aobjSkillName[i].GetComponent<UILabel>(), uilbdetail = aobjSkillDetail[i].GetComponent<UILabel>();
					UISprite uisplinename = aobjSkillNameLine[i].GetComponent<UISprite>();
                    // Both slots start as active skills; the passive block further down may
                    // repaint slot 1 afterwards.
                    uilbtitle.text = "NORMAL SKILL";
					uilbtitle.color = m_cColorActiveSkill;
                    uilbname.color = m_cColorActiveSkill;
                    uisplinename.color = m_cColorActiveSkill;

                    if (mdactiveskill != null) {
                        uilbname.text = mdactiveskill.name;
                        uilbdetail.text = mdactiveskill.detail;
                    } else {
                        uilbname.text = "-";
                        uilbdetail.text = string.Empty;
                    }

                    UISprite[] auisprite = new UISprite[5];

                    auisprite[0] = aobjNeedElementString[(i * 5) + 0].GetComponent<UISprite>();
                    auisprite[1] = aobjNeedElementString[(i * 5) + 1].GetComponent<UISprite>();
                    auisprite[2] = aobjNeedElementString[(i * 5) + 2].GetComponent<UISprite>();
                    auisprite[3] = aobjNeedElementString[(i * 5) + 3].GetComponent<UISprite>();
                    auisprite[4] = aobjNeedElementString[(i * 5) + 4].GetComponent<UISprite>();

                    // A missing skill gives all-zero costs, which fall to the default case below
                    // and hide every cost icon of that slot.
                    int[] aiElement = new int[5];
                    if (mdactiveskill != null) {
                        aiElement[0] = mdactiveskill.cost1;
                        aiElement[1] = mdactiveskill.cost2;
                        aiElement[2] = mdactiveskill.cost3;
                        aiElement[3] = mdactiveskill.cost4;
                        aiElement[4] = mdactiveskill.cost5;
                    } else {
                        aiElement[0] = 0;
                        aiElement[1] = 0;
                        aiElement[2] = 0;
                        aiElement[3] = 0;
                        aiElement[4] = 0;
                    }

                    // Codes 1 to 7 map to cost icon sprites; any other code, including 0 for an
                    // unused cost, hides that icon. An icon without a UISprite is skipped and its
                    // object keeps its current state.
                    for (int j = 0; j < auisprite.Length; j++) {
                        if (auisprite[j] == null) {
                            continue;
                        }
                        bool bCont = false;
                        switch (aiElement[j]) {
                            case 1: auisprite[j].spriteName = "mu"; break;
                            case 2: auisprite[j].spriteName = "hi"; break;
                            case 3: auisprite[j].spriteName = "mizu"; break;
                            case 4: auisprite[j].spriteName = "hikari"; break;
                            case 5: auisprite[j].spriteName = "yami"; break;
                            case 6: auisprite[j].spriteName = "kaze"; break;
                            case 7: auisprite[j].spriteName = "kaifuku"; break;
                            default:bCont = true; break;
                        }

                        if (bCont) {
                            UnityUtil.SetObjectEnabled(aobjNeedElementString[(i * 5) + j], false);
                        } else if (!UnityUtil.ChkObjectEnabled(aobjNeedElementString[(i * 5) + j])) {
                            UnityUtil.SetObjectEnabled(aobjNeedElementString[(i * 5) + j], true);
                        }
					}
				}
            }

            // Runs after the active-skill loop on purpose: a passive skill takes over the second
            // slot, replacing whatever the second active skill wrote, recolouring it and hiding
            // that slot's five cost icons, since passives have none.
            MasterDataSkillPassive mdpassiveskill = MasterDataUtil.GetPassiveSkillParamFromID(mdpcochara.skill_passive);
            if (mdpassiveskill != null) {
                UnityUtil.SetObjectEnabled(aobjSkillTitle[1], true);
                UnityUtil.SetObjectEnabled(aobjSkillName[1], true);
                UnityUtil.SetObjectEnabled(aobjSkillDetail[1], true);
                UnityUtil.SetObjectEnabled(aobjSkillNameLine[1], true);

                UILabel uilbname = aobjSkillName[1].GetComponent<UILabel>();
                if (uilbname != null) {
                    uilbname.text = mdpassiveskill.name;
                    uilbname.color = m_cColorPassiveSkill;
                }

                UISprite uisplinename = aobjSkillNameLine[1].GetComponent<UISprite>();
                if (uisplinename != null) {
                    uisplinename.color = m_cColorPassiveSkill;
                }

                UILabel uilbdetail = aobjSkillDetail[1].GetComponent<UILabel>();
                if (uilbdetail != null) {
                    uilbdetail.text = mdpassiveskill.detail;
                }

                UILabel uilbtitle = aobjSkillTitle[1].GetComponent<UILabel>();
                if (uilbtitle != null) {
					uilbtitle.text = "PASSIVE SKILL";
                    uilbtitle.color = m_cColorPassiveSkill;
                }

                UnityUtil.SetObjectEnabledOnce(aobjNeedElementString[5 + 0], false);
                UnityUtil.SetObjectEnabledOnce(aobjNeedElementString[5 + 1], false);
                UnityUtil.SetObjectEnabledOnce(aobjNeedElementString[5 + 2], false);
                UnityUtil.SetObjectEnabledOnce(aobjNeedElementString[5 + 3], false);
                UnityUtil.SetObjectEnabledOnce(aobjNeedElementString[5 + 4], false);
                UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkill2Title, true);
            }

            // Stays "-" when there is no leader skill, unless the friend alert replaces it below.
            string uiLeaderLabelDetail = "-";
            MasterDataSkillLeader mdleaderskill = null;
            // Fills the out parameter from a cached lookup; a null result selects the branch that
            // shows "-".
            InGameUtil.GetMasterDataSkillLeaderChached(mdpcochara.skill_leader, out mdleaderskill);
            if (mdleaderskill != null) {
                UILabel uilbname = sorgm.m_UIInstanceSkillLeaderName.GetComponent<UILabel>();
                if (uilbname != null) {
                    // An empty leader-skill name is shown as "-" instead of a blank label.
                    if (mdleaderskill.name != string.Empty) {
                        uilbname.text = mdleaderskill.name;
                    } else {
                        uilbname.text = "-";
                    }
                    uilbname.color = m_cColorLeaderSkill;
                }

                UILabel uilbdetail = sorgm.m_UIInstanceSkillLeaderDetail.GetComponent<UILabel>();
                if (uilbdetail != null) {
                    uiLeaderLabelDetail = mdleaderskill.detail;
                    // An empty leader-skill detail likewise becomes "-".
                    if (mdleaderskill.detail != string.Empty) {
                        uiLeaderLabelDetail = mdleaderskill.detail;
                    } else {
                        uiLeaderLabelDetail = "-";
                    }

                    // 発動に友達の登録が必須
                    if (m_CharaIdx == 4 && !InGameUtil.ChkFriendRegisterStatus(m_CharaIdx)) {
                        uiLeaderLabelDetail = GameTextUtil.GetText("FRIEND_SELECT_QUEST_ALERT");
                    }
                    uilbdetail.text = uiLeaderLabelDetail;
                }
                UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLeaderDetail, true);
            } else {
                // With no leader skill the name becomes "-", and the detail keeps "-" unless the
                // same index 4 friend alert applies.
                UILabel uilbname = sorgm.m_UIInstanceSkillLeaderName.GetComponent<UILabel>();
                if (uilbname != null) {
                    uilbname.text = "-";
                }

                UILabel uilbdetail = sorgm.m_UIInstanceSkillLeaderDetail.GetComponent<UILabel>();
                if (uilbdetail != null) {
                    // 発動に友達の登録が必須
                    if (m_CharaIdx == 4 && !InGameUtil.ChkFriendRegisterStatus(m_CharaIdx)) {
                        uiLeaderLabelDetail = GameTextUtil.GetText("FRIEND_SELECT_QUEST_ALERT");
                    }
                    uilbdetail.text = uiLeaderLabelDetail;
                }
                UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLeaderDetail, true);
            }


            // リンクスキル
            MasterDataParamChara mdpclink = null;
            // The lookup runs before the check below; an id of 0 or a failed lookup both lead to
            // the cleared link page.
            InGameUtil.GetMasterDataCharaParamChached(cochara.m_LinkParam.m_CharaID, out mdpclink);

            // Both conditions are needed: a nonzero id whose master data is missing is treated the
            // same as no link.
            if (cochara.m_LinkParam.m_CharaID != 0 && mdpclink != null) {
                sorgm.m_UIInstanceSkillLinkUnitName.text = mdpclink.name;
                sorgm.m_UIInstanceSkillLinkUnitLV.text = cochara.m_LinkParam.m_CharaLv.ToString();
                {
                    // HP and attack share one base format: the bonus from level plus the
                    // plus-value bonus, then an optional suffix. The suffix is filled only when
                    // the plus value is above 0, otherwise it is an empty string. The HP line
                    // passes 2 and the attack line passes 0 to both bonus helpers.
                    string uiStrBaseFormat = GameTextUtil.GetText("LINK_UNIT_STATUS_FORMAT");
                    string uiStrPlusFormat = GameTextUtil.GetText("CHARA_DETAIL_FORMAT_PLUS");

                    string uiStrLinkShope = string.Empty;
                    int iLinkShopePlus = cochara.m_LinkParam.m_CharaPlusHP;
                    if (iLinkShopePlus > 0) {
                        uiStrLinkShope = string.Format(uiStrPlusFormat, iLinkShopePlus);
                    }
                    sorgm.m_UIInstanceSkillLinkUnitHP.text = string.Format(
                                                                uiStrBaseFormat,
                                                                CharaLinkUtil.GetLinkUnitBonusElement(mdpclink, cochara.m_LinkParam.m_CharaLv, 2) + CharaLinkUtil.GetLinkUnitBonusPlus(iLinkShopePlus, 2),
                                                                uiStrLinkShope );

                    string uiStrLinkPow = string.Empty;
                    int iLinkPowPlus = cochara.m_LinkParam.m_CharaPlusPow;
                    if (iLinkPowPlus > 0) {
                        uiStrLinkPow = string.Format(uiStrPlusFormat, iLinkPowPlus);
                    }
                    sorgm.m_UIInstanceSkillLinkUnitAtk.text = string.Format(
                                                                uiStrBaseFormat,
                                                                CharaLinkUtil.GetLinkUnitBonusElement(mdpclink, cochara.m_LinkParam.m_CharaLv, 0) + CharaLinkUtil.GetLinkUnitBonusPlus(iLinkPowPlus, 0),
                                                                uiStrLinkPow );
                }
                sorgm.m_UIInstanceSkillLinkUnitCost.text = mdpclink.party_cost.ToString();
                // アイコン取得
                UIAtlas uiAtlas = ResidentResourceUtil.GetCharaIconAtlas(mdpclink.fix_id,false);
                string strMaterial = ResidentResourceUtil.GetCharaIconSpriteName(mdpclink.fix_id);
                UnityUtil.SetUIAtlasSprite(sorgm.m_UIInstanceSkillLinkUnitIcon.gameObject, uiAtlas, strMaterial);

                // The raw link point is converted by GetDBRevisionValue and printed with one
                // decimal place.
                float fRateLinkPoint = InGameUtil.GetDBRevisionValue(cochara.m_LinkParam.m_CharaLinkPoint);
                sorgm.m_UIInstanceSkillLinkUnitLinkPoint.text = string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_POINT_RATE"), fRateLinkPoint.ToString("F1"));
                // 獲得絆が一定以上の時は文字の色を変更
                if (cochara.m_LinkParam.m_CharaLinkPoint >= 10000) {
                    sorgm.m_UIInstanceSkillLinkUnitLinkPoint.color = m_cColorLightBlue;
                } else {
                    sorgm.m_UIInstanceSkillLinkUnitLinkPoint.color = m_cColorWhite;
                }
                
                sorgm.m_UIInstanceSkillLinkUnitRaceBonusValue.text = GameTextUtil.GetKindToText(mdpclink.kind, mdpclink.sub_kind);
                sorgm.m_UIInstanceSkillLinkUnitRaceBonusText.text = CharaLinkUtil.GetLinkBonusRaceText(mdpclink);

                // The link skill odds come from the skill and the raw link point, are converted
                // the same way as the link point, and are printed with one decimal place.
                MasterDataSkillActive mdsklink = MasterDataUtil.GetActiveSkillParamFromID(mdpclink.link_skill_active);

                if (mdsklink != null) {
                    sorgm.m_UIInstanceSkillLinkUnitLinkSkillName.text = mdsklink.skill_link_name;
                    sorgm.m_UIInstanceSkillLinkUnitLinkSkillText.text = mdsklink.skill_link_detail;

                    float fRateLinkSkill = InGameUtil.GetDBRevisionValue(CharaLinkUtil.GetLinkSkillOdds(mdsklink, cochara.m_LinkParam.m_CharaLinkPoint));
                    sorgm.m_UIInstanceSkillLinkUnitLinkSkillOdds.text = string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_ODDS_RATE"), fRateLinkSkill.ToString("F1"));
                } else {
                    sorgm.m_UIInstanceSkillLinkUnitLinkSkillName.text = "-";
                    sorgm.m_UIInstanceSkillLinkUnitLinkSkillText.text = "-";
                    sorgm.m_UIInstanceSkillLinkUnitLinkSkillOdds.text = "-";
                }

                MasterDataSkillPassive mdskplink = MasterDataUtil.GetPassiveSkillParamFromID(mdpclink.link_skill_passive);
                
                // A missing link passive shows "-" for both its name and detail.
                if (mdskplink != null) {
                    sorgm.m_UIInstanceSkillLinkUnitLinkPassiveName.text = mdskplink.name;
                    sorgm.m_UIInstanceSkillLinkUnitLinkPassiveText.text = mdskplink.detail;
                } else {
                    sorgm.m_UIInstanceSkillLinkUnitLinkPassiveName.text = "-";
                    sorgm.m_UIInstanceSkillLinkUnitLinkPassiveText.text = "-";
                }
            } else {
                // Clears every link field, including the icon's sprite and atlas, so nothing from
                // a previously shown character remains.
                sorgm.m_UIInstanceSkillLinkUnitName.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitLV.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitHP.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitAtk.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitCost.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitLinkPoint.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitLinkPoint.color = m_cColorWhite;
                sorgm.m_UIInstanceSkillLinkUnitIcon.spriteName = string.Empty;
                sorgm.m_UIInstanceSkillLinkUnitIcon.atlas = null;
                sorgm.m_UIInstanceSkillLinkUnitRaceBonusValue.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitRaceBonusText.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitLinkSkillName.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitLinkSkillText.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitLinkSkillOdds.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitLinkPassiveName.text = "-";
                sorgm.m_UIInstanceSkillLinkUnitLinkPassiveText.text = "-";
            }

            // Cleared only after every page was written, so any early return above leaves the
            // request pending.
            m_WindowUpdate = false;
        }

        // The limit-break section runs every frame, whether or not a rebuild happened; a missing
        // label skips it for this frame.
        UILabel uilbLBSName = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillLBSName;
        UILabel uilbLBSDetail = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillLBSDetail;
        UILabel uilbLBSCost = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillLBSCost;
        UILabel uilbLBSLevel = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillLBSLevel;

        if (uilbLBSName == null ||
             uilbLBSDetail == null ||
             uilbLBSCost == null ||
             uilbLBSLevel == null) {
            return;
        }

        MasterDataSkillLimitBreak mdlimit = null;
        InGameUtil.GetMasterDataSkillLimitBreakChached(mdpcochara.skill_limitbreak, out mdlimit);

        if (mdlimit != null) {
            uilbLBSName.text = mdlimit.name;
            uilbLBSName.color = m_cColorLimitBrakeSkill;
            uilbLBSDetail.text = mdlimit.detail;

            // リミットブレイクレベル.
			string uiStrLBSLvFormat = GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_LV");
			// Shows the next level while below level_max and the max word otherwise. Example:
			// level_max 3 with m_CharaLBSLv 0 shows 1; with m_CharaLBSLv 3 it shows the max word.
			if(cochara.m_CharaLBSLv < mdlimit.level_max)
			{
				uilbLBSLevel.text = string.Format(uiStrLBSLvFormat, cochara.m_CharaLBSLv + 1);
			}else{
				uilbLBSLevel.text = string.Format( uiStrLBSLvFormat, GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_LV_MAX_WORD"));
			}

            // リミットブレイクのターン数.
            string uiStrTurnFormat = GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_TURN");
			// Each limit-break level cuts one turn from the charge: use_turn 8 with m_CharaLBSLv 2
			// shows 6.
			uilbLBSCost.text = string.Format(uiStrTurnFormat, mdlimit.use_turn - cochara.m_CharaLBSLv);

            // iPhase is 1 outside battle and 2 during battle; the enemy target stays -1 outside
            // battle and is reset to -1 when it is past the enemy array, for example target 3 with
            // three enemies.
            int iEnemyTargetIndex = -1;
            int iPhase = 1;
            // バトル中かどうか
            if (Singleton<BattleManager>.Instance.m_BattleActive) {
                iPhase = 2;

                // ターゲットの敵を取得
                iEnemyTargetIndex = Singleton<BattleManager>.Instance.m_TargetEnemyCurrent;
                if (iEnemyTargetIndex >= Singleton<BattleManager>.Instance.m_EnemyParam.Length) {
                    iEnemyTargetIndex = -1;
                }
            }

            bool bIsActive = false;

            // リミットが超えているかどうか
            if (cochara.m_CharaLimitBreak >= (mdlimit.use_turn - cochara.m_CharaLBSLv)) {
                bIsActive = true;
            } else {
                bIsActive = false;
            }
            
            // SPの確認.
            int iCostSP = Singleton<InGameManager>.Instance.m_PlayerParty.GetSP();
            if (iCostSP < mdlimit.use_sp) {
                bIsActive = false;
            }

            // スキル発動できないステータスの場合は無条件でボタンを非表示にする
            if (StatusAilmentUtil.GetSkillNotUse(Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment)) {
                bIsActive = false;
            }

            // Any status_ailment_target value other than 1 to 5 skips the ailment checks.
            switch (mdlimit.status_ailment_target) {
                case 1:       // 味方に対するステータス異常チェック
                case 3:
                    bool bPlayerAilment = InGameUtil.ChkLimitBreakAilmentStatusPlayer(m_CharaIdx);
                    if (bPlayerAilment) {
                        bIsActive = false;
                    }
                    break;
                case 2:      // 敵に対するステータス異常チェック
                case 4:
                    bool bEnemyAilment = InGameUtil.ChkLimitbreakAilmentStatusEnemy(m_CharaIdx);
                    if (bEnemyAilment) {
                        bIsActive = false;
                    }
                    break;                
                case 5:       // 敵または味方に対するステータス異常チェック
                    // Case 5 reuses the variables declared in earlier case sections, since all
                    // sections of one switch share a scope.
                    bEnemyAilment = InGameUtil.ChkLimitbreakAilmentStatusEnemy(m_CharaIdx);
                    if (bEnemyAilment) {
                        bIsActive = false;
                    }
                    bPlayerAilment = InGameUtil.ChkLimitBreakAilmentStatusPlayer(m_CharaIdx);
                    if (bPlayerAilment) {
                        bIsActive = false;
                    }
                    break;                              
            }

            // 使用条件発動スキル
            if (mdlimit.skill_cate == 48) {
                // 条件発動完了してる場合のみ処理
                if (!InGameUtil.ChkLimitbreakAilmentStatusCondition(m_CharaIdx)) {
                    bIsActive = false;
                }
            }

            // 残りHP1の味方発動スキル
            if (mdlimit.skill_cate == 6 ||
                mdlimit.skill_cate == 9) {
                // Categories 6 and 9 are blocked while the party's total HP is 1 or less.
                if( Singleton<InGameManager>.Instance.m_PlayerParty != null &&
                    Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP <= 1 ){
					bIsActive = false;
				}
            }

			// 手札に特定エレメント
			if(mdlimit.skill_cate == 24){
				// Category 24 takes its element from value_list[0] and is checked only during
				// battle with hand data present; it scans the hand, skips empty entries and blocks
				// the skill when no card has that element. Outside battle this condition never
				// blocks.
				int iElement = mdlimit.value_list[0];
                if( Singleton<BattleManager>.Instance != null &&
					Singleton<BattleManager>.Instance.m_BattleActive &&
					Singleton<BattleManager>.Instance.m_BattleHandCardParam != null ){
                    bool bOK = false;
                    for(int i=0; i<Singleton<BattleManager>.Instance.m_BattleHandCardArray.Length; i++){
                        if( Singleton<BattleManager>.Instance.m_BattleHandCardParam[i] == null ){
                            continue;
                        }
                        if( Singleton<BattleManager>.Instance.m_BattleHandCardParam[i].m_CardElement == iElement ){
                            bOK = true;
                            break;
                        }
                    }
                    if(!bOK){
                        bIsActive = false;
                    }
				}
			}

			// 味方のHP満タン
			if(
				mdlimit.skill_cate == 28 ||
				mdlimit.skill_cate == 29
			){
				// Categories 28 and 29 are blocked when party HP is already at its maximum.
				if( Singleton<InGameManager>.Instance.m_PlayerParty != null &&
					Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP >= Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHPMax
				){
					bIsActive = false;
				}
			}

			// 味方のSP満タン
			if(
				mdlimit.skill_cate == 30
			){
				// Category 30 is blocked when party SP is already at its maximum.
				if( Singleton<InGameManager>.Instance.m_PlayerParty != null &&
					Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalSP >= Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalSPMax
				){
					bIsActive = false;
				}
			}

            // 弱点の属性を見る
            if (mdlimit.skill_cate == 10) {
                // Category 10 reads its element from value_list[1], while category 5 below reads
                // value_list[0]; both pass the enemy target index worked out above, which is -1
                // outside battle.
                int iElement = mdlimit.value_list[1];
                if (!InGameUtil.ChkSpecificElementEnemy(iElement, iEnemyTargetIndex)) {
                    bIsActive = false;
                }
            }

            // 属性を見る
            if (mdlimit.skill_cate == 5) {
                int iElement = mdlimit.value_list[0];
                if (!InGameUtil.ChkSpecificElementEnemy(iElement, iEnemyTargetIndex)) {
                    bIsActive = false;
                }
            }

            // 攻撃バフ 
            if (mdlimit.skill_cate == 23) {

                // Category 23 tries aiAct[3] values 2 to 7 and then 1, converting each to an
                // ailment type and blocking the skill if the player already has it; every step is
                // guarded by bIsActive, so checking stops at the first match. The other aiAct
                // entries stay 0.
                int[] aiAct = new int[5];
                int iAilmentType;
                // バフタイプ
                if (bIsActive) {
                    aiAct[3] = 2;
                    iAilmentType = StatusAilmentUtil.ConvertCategoryToAilment(mdlimit.skill_cate, aiAct);
                    if (StatusAilmentUtil.ChkStatusAilmentPlayer(iAilmentType)) {
                        bIsActive = false;
                    }
                }

                if (bIsActive) {
                    aiAct[3] = 3;
                    iAilmentType = StatusAilmentUtil.ConvertCategoryToAilment(mdlimit.skill_cate, aiAct);
                    if (StatusAilmentUtil.ChkStatusAilmentPlayer(iAilmentType)) {
                        bIsActive = false;
                    }
                }

                if (bIsActive) {
                    aiAct[3] = 4;
                    iAilmentType = StatusAilmentUtil.ConvertCategoryToAilment(mdlimit.skill_cate, aiAct);
                    if (StatusAilmentUtil.ChkStatusAilmentPlayer(iAilmentType)) {
                        bIsActive = false;
                    }
                }

                if (bIsActive) {
                    aiAct[3] = 5;
                    iAilmentType = StatusAilmentUtil.ConvertCategoryToAilment(mdlimit.skill_cate, aiAct);
                    if (StatusAilmentUtil.ChkStatusAilmentPlayer(iAilmentType)) {
                        bIsActive = false;
                    }
                }

                if (bIsActive) {
                    aiAct[3] = 6;
                    iAilmentType = StatusAilmentUtil.ConvertCategoryToAilment(mdlimit.skill_cate, aiAct);
                    if (StatusAilmentUtil.ChkStatusAilmentPlayer(iAilmentType)) {
                        bIsActive = false;
                    }
                }

                if (bIsActive) {
                    aiAct[3] = 7;
                    iAilmentType = StatusAilmentUtil.ConvertCategoryToAilment(mdlimit.skill_cate, aiAct);
                    if (StatusAilmentUtil.ChkStatusAilmentPlayer(iAilmentType)) {
                        bIsActive = false;
                    }
                }

                if (bIsActive) {
                    aiAct[3] = 1;
                    iAilmentType = StatusAilmentUtil.ConvertCategoryToAilment(mdlimit.skill_cate, aiAct);
                    if (StatusAilmentUtil.ChkStatusAilmentPlayer(iAilmentType)) {
                        bIsActive = false;
                    }
                }
            }

            // bIsActive only means the conditions hold; the button is also gated on the input step
            // (in battle, the input step before the countdown starts; outside battle, the game's
            // input step) and on the skill's phase matching iPhase or being 3. Example: a phase-1
            // skill during battle, where iPhase is 2, shows the disabled label with the activate
            // text.
            if (bIsActive) {
                bool bIsPlayPhase = false;
                if (Singleton<BattleManager>.Instance.m_BattleActive) {
                    // バトル中
                    if (Singleton<BattleManager>.Instance.m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT &&
                        !Singleton<BattleManager>.Instance.m_InputCountDownStart) {
                        bIsPlayPhase = true;
                    }
                } else {
                    // 非バトル時
                    if (Singleton<InGameManager>.Instance.m_InGameStep == EINGAME_STEP.eINGAME_STEP_GAME_INPUT) {
                        bIsPlayPhase = true;
                    }
                }
                if (bIsPlayPhase) {
                    if (mdlimit.phase != iPhase &&
                        mdlimit.phase != 3) {
                        bIsPlayPhase = false;
                    }
                }

                // ボタン上に表示しているリミット名
                if (bIsPlayPhase) {
                    // 発動できるよ！
                    UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonONCollide, true);
                    UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonONLabel.gameObject, true);
                    UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonOFFLabel.gameObject, false);
                    sorgm.m_UIInstanceSkillLBSButtonONLabel.text = GameTextUtil.GetText("SKILLWINDOW_BTN_LBS_ACTIVATE");
                }
                else {
                    // ターン満たしているが、今のフェーズでは発動できないからボタン押せません
                    UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonONCollide, false);
                    UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonONLabel.gameObject, false);
                    UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonOFFLabel.gameObject, true);
                    sorgm.m_UIInstanceSkillLBSButtonOFFLabel.text = GameTextUtil.GetText("SKILLWINDOW_BTN_LBS_ACTIVATE");
                }
            }
            else {
                // 発動条件を満たしていないとき
                UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonONCollide, false);
                UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonONLabel.gameObject, false);
                UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonOFFLabel.gameObject, true);
                string uiLbsLabel = Singleton<GameTextManager>.Instance.GetText("SKILLWINDOW_BTN_LBS_TURNCOUNT");
                // Shows the turns still needed: use_turn 8, level 2 and 3 charged gives 3. This
                // branch is also taken when the charge is full but another check failed, and then
                // the number is zero or negative.
                sorgm.m_UIInstanceSkillLBSButtonOFFLabel.text = string.Format(uiLbsLabel, mdlimit.use_turn - cochara.m_CharaLBSLv - cochara.m_CharaLimitBreak);
            }

            // Detail, cost and level are re-enabled every frame, undoing the hiding done by the
            // no-skill branch below.
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSDetail.gameObject, true);
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSCost.gameObject, true);
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSLevel.gameObject, true);
            {
                // Activation needs a release on the enabled button, a tutorial state that allows
                // it and the same phase match as above; it then sets m_Activate and notifies the
                // tutorial. The input-step check is not repeated here.
                if (sorgm.m_UIInstanceSkillLBSButtonONCollide != null) {
                    if (sorgm.m_UIInstanceSkillLBSButtonONCollide == Input2DManager.Instance.m_TouchObjectRelease) {
                        if (InGameTutorialUtil.TutorialIsSkillWindowActive()) {
                            if (mdlimit.phase == iPhase ||
                                mdlimit.phase == 3) {
                                m_Activate = true;

                                InGameTutorialUtil.TutorialSkillWindowActive();
                            }
                        }
                    }
                }
            }
        } else {
            // With no limit-break skill, name and detail show "-" and the cost, both button labels
            // and the level are hidden.
            sorgm.m_UIInstanceSkillLBSName.text = "-";
            sorgm.m_UIInstanceSkillLBSDetail.text = "-";

            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSCost.gameObject, false);
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonONLabel.gameObject, false);
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSButtonOFFLabel.gameObject, false);
            UnityUtil.SetObjectEnabledOnce(sorgm.m_UIInstanceSkillLBSLevel.gameObject, false);
        }
    }

	/// <summary>
	/// A -1 index or a missing window group is ignored. When the window is already visible, only a
	/// different index triggers a rebuild, and the current tab and cached collisions are left as
	/// they are.
	/// </summary>
	public	void	Open( int charaIdx ){

        if (charaIdx == -1) {
            return;
        }

        GameObject objWindow = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupSkillWindow;
		if(objWindow == null){
			return;
        }

        // Example: the window is showing index 0; Open(2) queues a rebuild for index 2 on the next
        // Update, while Open(0) changes nothing.
        if (UnityUtil.ChkObjectEnabled(objWindow)) {
            if (m_CharaIdx != charaIdx) {
                m_WindowUpdate = true;
                m_CharaIdx = charaIdx;
            }
			return;
		}

        // Only reached when the window was hidden: it shows the group, then caches the tabs and
        // resets them to the skill page.
        UnityUtil.SetObjectEnabledOnce(objWindow, true);

        // Caches each tab's Collision child, which Update compares with the released touch object
        // to detect tab taps.
        m_acTabCollision[(int)ETAB.eTAB_UNITSKILL] = UnityUtil.GetChildNode(UnityUtil.GetChildNode(objWindow, "tab_unitskill"), "Collision");
        m_acTabCollision[(int)ETAB.eTAB_UNITLINK] = UnityUtil.GetChildNode(UnityUtil.GetChildNode(objWindow, "tab_unitlink"), "Collision");

        UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(objWindow, "tab_unitskill"), "Button"), m_cColorWhite);
        UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(objWindow, "tab_unitskill"), "Text"), m_cColorWhite);
        UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(objWindow, "tab_unitlink"), "Button"), m_cColorGrayTab);
        UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(UnityUtil.GetChildNode(objWindow, "tab_unitlink"), "Text"), m_cColorGray);

        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillPageUnitSkill, true);
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillPageUnitLink, false);

        // The flag and index are set last, so the next Update builds the pages for this character.
        m_WindowUpdate = true;
        m_CharaIdx = charaIdx;
	}

	/// <summary>
	/// Resets the index to -1 so Update exits early, then hides the group. m_Activate and the
	/// cached tab collisions are left as they are, and a missing window reference returns without
	/// resetting anything.
	/// </summary>
	public	void	Close(){

        GameObject objWindow = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupSkillWindow;
        if(objWindow == null){
			return;
		}
        
		m_WindowUpdate = false;
        m_CharaIdx = -1;
        UnityUtil.SetObjectEnabledOnce(objWindow, false);
	}
}
