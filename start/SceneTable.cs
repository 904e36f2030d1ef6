// The scene table: scenes are not written, so each scene name lists the root objects, one a script, that the
// game's code expects to find in that scene (by class name, as a scene file names its scripts).
// Their prefab fields are blank placeholders. Resident scenes' objects survive later scene loads.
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
		Scene("SceneGameMain", false, "SceneObjReferGameMain", "SceneModeGameMain");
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
	// layer: dialogs and tutorial guides have theirs, the 2D camera the rest.
	static void SetUp(Component c)
	{
		int dialog = 1 << LayerMask.NameToLayer("DIALOG"), tutorial = 1 << LayerMask.NameToLayer("TUTORIAL");
		if (c is SceneObjReferResident r) r.m_Text = new TextAsset(ResidentText());
		else if (c is InputDialogManager d) d.m_RaycastLayerMask = dialog;
		else if (c is InputTutorialManager t) t.m_RaycastLayerMask = tutorial;
		else if (c is Input2DManager i) i.m_RaycastLayerMask = ~(dialog | tutorial);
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
