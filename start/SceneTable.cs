// The scene table: scenes are not written, so each scene name lists the root objects, one a script, that the
// game's code expects to find in that scene (by class name, as a scene file names its scripts).
// Their prefab fields are blank placeholders (the skill banner's, whose clips have events, gets its clips and
// the script those events call; the filter dialog's prefab gets its buttons). Resident scenes' objects survive later scene loads.
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Scene("_SceneOutset", true, "SceneManager", "SceneModeOutset");
		Scene("_SceneResident", true, "SceneModeResident", "SceneObjReferResident", "LocalSaveManager", "SceneFadeManager", "LoadingManager", "DialogManager", "Input2DManager", "InputDialogManager");
		Scene("_SceneResident_00", true, "PatchManager", "ServerDataManager", "MasterDataManager", "GameTextManager", "UserDataAdmin", "TimeManager", "TimeEventManager");
		Scene("_SceneResident_01", true, "ResidentResourceManager", "AssetBundleManager", "SoundManager", "BGMManager", "StoreManager", "GachaResourceMaster");
		Scene("_SceneResident_02", true, "ResidentSceneObj", "LoadingSender", "InjusticeManager", "RandManager", "SceneGoesParam", "EffectManager");
		Scene("_SceneResident_Tutorial", true, "TutorialManager", "TutorialSingleton", "InputTutorialManager");
		Scene("SceneRefresh", false);
		Scene("SceneTitleMenu", false, "SceneObjReferTitle", "SceneModeTitleMenu");
		Scene("SceneMainMenu", false, "SceneObjReferMainMenu", "SceneModeMainMenu");
		Scene("SceneGameMain", false, "SceneObjReferGameMain", "SceneModeGameMain", "Input3DManager", "InGameMenuManager");
	}

	static void Scene(string scene, bool resident, params string[] scripts)
	{
		Host.Scenes[scene] = () =>
		{
			foreach (string script in scripts)
			{
				var go = Host.CreatePlaceholder(script);
				if (resident) go.AddComponent<DontDestroy>();
				Component c = go.AddComponent(script);
				if (c == null) Debug.LogError("scene " + scene + ": no script " + script);
				else { Host.FillPlaceholders(c); SetUp(c); }
			}
		};
	}

	// What the scene file sets in the inspector beyond the prefab fields. Each input layer's camera sees its own
	// layer: dialogs and tutorial guides have theirs, the game-main field colliders theirs (the 3D camera), the 2D camera the rest.
	static void SetUp(Component c)
	{
		int dialog = 1 << LayerMask.NameToLayer("DIALOG"), tutorial = 1 << LayerMask.NameToLayer("TUTORIAL"), field = LayerMask.NameToLayer("FIELD");
		if (c is SceneObjReferResident r) r.m_Text = new TextAsset(ResidentText());
		else if (c is InputDialogManager d) d.m_RaycastLayerMask = dialog;
		else if (c is InputTutorialManager t) t.m_RaycastLayerMask = tutorial;
		else if (c is Input2DManager i) i.m_RaycastLayerMask = ~(dialog | tutorial | 1 << field);
		else if (c is Input3DManager i3) i3.m_RaycastLayerMask = 1 << field;
		else if (c is SceneObjReferGameMain g) SetUpGameMain(g, field);
		else if (c is SceneObjReferMainMenu) SetUpFilterSelect(Resources.Load<GameObject>("Prefab/MainMenu/MainMenuPage/DialogFilterSelect"));
	}

	// The game-main scene's arrays, one entry a party member (5) unless their users index them by element, rarity,
	// SP or ailment slot; its field colliders on the FIELD layer; the window and prefab parts the code does not Find,
	// the skill banner's clips, and the ailment detail panel, hidden until an icon is touched.
	static void SetUpGameMain(SceneObjReferGameMain g, int field)
	{
		foreach (var f in typeof(SceneObjReferGameMain).GetFields())
		{
			if (!f.FieldType.IsArray || f.GetValue(g) != null || f.FieldType == typeof(UIAtlas[])) continue;
			int n = f.Name switch
			{
				"m_GameObjPlayerArray" or "m_EffectPlayerElement" or "m_MaterialInstanceFrame" or "m_2DEffectObjPlayerDamage" => MasterDataDefineLabel.ELEMENT_TYPE.MAX,
				"m_UIInstanceDropIcon" => 7,
				"m_UIInstancePartySP" or "m_UIInstanceSPEffGenerate" => (int)ESP_ID.eSP_MAX,
				"m_UIInstancePlayerStatusAilment" or "m_UIInstancePlayerStatusAilmentBalloon" or "m_UIInstancePlayerStatusAilmentBalloonText" => StatusAilmentsManager.STATUSAILMENT_MAX,
				_ => 5,
			};
			System.Type et = f.FieldType.GetElementType();
			System.Array a = System.Array.CreateInstance(et, n);
			for (int k = 0; k < n; k++)
			{
				if (et == typeof(Material)) { a.SetValue(new Material((Shader)null), k); continue; }
				GameObject go = Host.CreatePlaceholder(f.Name + "_" + k);
				go.transform.parent = g.transform;
				a.SetValue(et == typeof(GameObject) ? go : (object)go.GetComponent(et), k);
			}
			f.SetValue(g, a);
		}
		g.m_GameObjPanelCollide.layer = g.m_MapGoalCollision.layer = field;
		g.m_UIInstancePartyDetailWindow.AddComponent<InGamePartyDetailWindow>();
		foreach (GameObject hp in new[] { g.m_GameObjBattleEnemyHP_S, g.m_GameObjBattleEnemyHP_M, g.m_GameObjBattleEnemyHP_L, g.m_GameObjBattleEnemyHP_Boss,
			g.m_GameObjBattleEnemyHP_S_Optional, g.m_GameObjBattleEnemyHP_M_Optional, g.m_GameObjBattleEnemyHP_L_Optional, g.m_GameObjBattleEnemyHP_Boss_Optional })
			hp.transform.Find("turnCount");
		g.m_AilmentIconPlayer.transform.Find("AilmentDetail").gameObject.SetActive(false);
		SetUpSkillCutin(g.m_GameObjSkillCutin);
	}

	// The skill banner prefab: each slide clip (normal, limit break, fast) has the events that let the banner's skill
	// run and then the next banner start; the banner's script takes them.
	static void SetUpSkillCutin(GameObject banner)
	{
		GameObject anim = Host.CreatePlaceholder("SkillCutinAnim");
		anim.transform.parent = banner.transform;
		Animation a = anim.AddComponent<Animation>();
		foreach (string name in new[] { "CutinSlide1", "CutinSlide3", "CutinSlide4" })
		{
			AnimationClip clip = new AnimationClip();
			clip.AddEvent(new AnimationEvent { functionName = "CutinExec" });
			clip.AddEvent(new AnimationEvent { functionName = "CutinStart" });
			a.AddClip(clip, name);
		}
		anim.AddComponent<SkillCutinAnimEvent>();
	}

	// The filter dialog prefab: each group's buttons, which the dialog counts before it asks for them by name
	// (six elements, eight kinds, seven sub kinds, four priorities).
	static void SetUpFilterSelect(GameObject dialog)
	{
		foreach (var (group, n) in new[] { ("Elements", 6), ("Kinds", 8), ("KindsSub", 7), ("Priority", 4) })
			for (int i = 0; i < n; i++) dialog.transform.Find(group + "/Button_" + i);
	}

	// The resident text asset: "count<TAB>key<TAB>text..." made from ResidentText.txt (one "key<TAB>text" a line).
	static string ResidentText()
	{
		using (var s = typeof(SceneTable).Assembly.GetManifestResourceStream("ResidentText.txt"))
		using (var r = new System.IO.StreamReader(s))
		{
			var lines = r.ReadToEnd().Replace("\r", "").Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
			return lines.Length + "\t" + string.Join("\t", lines);
		}
	}
}

// The skill banner prefab's script: the banner clips' events call these.
class SkillCutinAnimEvent : MonoBehaviour
{
	void CutinExec() { Singleton<DrawSkillCutinManager>.Instance.CutinExec(); }
	void CutinStart() { Singleton<DrawSkillCutinManager>.Instance.CutinStart(); }
}
