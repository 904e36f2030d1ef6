// The scene table: scenes are not written, so each scene name lists the root objects, one a script, that the
// game's code expects to find in that scene (by class name, as a scene file names its scripts).
// Their prefab fields are blank placeholders. Resident scenes' objects survive later scene loads.
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Scene("_SceneOutset", true, "SceneManager", "SceneModeOutset");
		Scene("_SceneResident", true, "SceneModeResident", "SceneObjReferResident", "LocalSaveManager", "SceneFadeManager", "LoadingManager", "DialogManager");
		Scene("_SceneResident_00", true, "PatchManager", "ServerDataManager", "MasterDataManager", "GameTextManager", "UserDataAdmin", "TimeManager", "TimeEventManager");
		Scene("_SceneResident_01", true, "ResidentResourceManager", "AssetBundleManager", "SoundManager", "BGMManager", "StoreManager");
		Scene("_SceneResident_02", true, "ResidentSceneObj", "LoadingSender", "InjusticeManager", "RandManager");
		Scene("_SceneResident_Tutorial", true, "TutorialManager", "TutorialSingleton");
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
				var go = new GameObject(script);
				if (resident) go.AddComponent<DontDestroy>();
				Component c = go.AddComponent(script);
				if (c == null) Debug.LogError("scene " + scene + ": no script " + script);
				else Host.FillPlaceholders(c);
			}
		};
	}
}
