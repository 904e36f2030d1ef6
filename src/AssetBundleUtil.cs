/*
 * Builds asset bundle and asset names for a character from its numeric ID and asks the
 * AssetBundleManager singleton for the model prefab, the large texture, or the bundle alone. All
 * three request methods share the same bundle name and the same guards: ID 0 and a missing manager
 * both return null before any request is made. The caller reads the loaded object from the
 * returned AssetBundleResource.
 */
using UnityEngine;

/// <summary>
/// AssetBundle関連Util
/// </summary>
public static class AssetBundleUtil
{

	/// <summary>
	/// キャラ用モデルのAssetBundle名を作成する
	/// </summary>
	/// <param name="unCharaID"></param>
	/// <returns></returns>
	public static string GetCharaMeshAssetBundleName(uint unCharaID)
	{
		string strUnitCardID = string.Empty;

		// Each check adds one zero, so IDs under 10000 are padded to four digits: ID 7 gives
		// "Unit_0007", ID 42 gives "Unit_0042" and ID 1234 gives "Unit_1234"; larger IDs are used
		// as they are.
		if (unCharaID < 1000)
		{
			strUnitCardID += "0";
		}
		if (unCharaID < 100)
		{
			strUnitCardID += "0";
		}
		if (unCharaID < 10)
		{
			strUnitCardID += "0";
		}
		strUnitCardID += unCharaID;

		return "Unit_" + strUnitCardID;
	}

	/// <summary>
	/// キャラ用モデルのDL
	/// DLしたモデルはAssetBundleResourceのInstanceで取得すること
	/// </summary>
	/// <param name="unCharaID">キャラマスタのID</param>
	/// <returns></returns>
	public static AssetBundleResource RequestCharaMesh(uint unCharaID)
	{
		// このリソースはないのでDLせず
		if (unCharaID == 0)
		{
			// Returning null here means callers must handle a null resource as well as a failed
			// load.
			return null;
		}

		if (Singleton<AssetBundleManager>.Instance == null)
		{
			Debug.LogError("AssetBundleManager None!");
			return null;
		}

		string strBundleName = GetCharaMeshAssetBundleName(unCharaID);

		// プレハブのファイル名を作成する
		string strPrefabName = string.Empty;
		// The prefab name is padded to three digits for IDs under 1000, one fewer than the bundle
		// name: ID 7 gives bundle "Unit_0007" but asset "chara_prefab_007", and ID 1234 gives
		// "chara_prefab_1234".
		if (unCharaID < 1000)
		{
			if (unCharaID < 100)
			{
				strPrefabName += "0";
			}
			if (unCharaID < 10)
			{
				strPrefabName += "0";
			}
		}
		else
		{
			if (unCharaID < 1000)
			{
				strPrefabName += "0";
			}
			if (unCharaID < 100)
			{
				strPrefabName += "0";
			}
			if (unCharaID < 10)
			{
				strPrefabName += "0";
			}
		}
		strPrefabName += unCharaID;

		return Singleton<AssetBundleManager>.Instance.Request(strBundleName, "chara_prefab_" + strPrefabName, ASSETBUNDLE_TAG.NONE, typeof(Object));
	}

	/// <summary>
	/// キャラ用モデルのDL
	/// DLしたモデルはAssetBundleResourceのInstanceで取得すること
	/// </summary>
	/// <param name="unCharaID">キャラマスタのID</param>
	/// <returns></returns>
	public static AssetBundleResource RequestCharaMeshPreDownload(uint unCharaID)
	{
		// このリソースはないのでDLせず
		if (unCharaID == 0)
		{
			return null;
		}

		if (Singleton<AssetBundleManager>.Instance == null)
		{
			Debug.LogError("AssetBundleManager None!");
			return null;
		}

		string strBundleName = GetCharaMeshAssetBundleName(unCharaID);

		// Passes an empty asset name and an extra false argument, so only the bundle is requested,
		// with no prefab named in it.
		return Singleton<AssetBundleManager>.Instance.Request(strBundleName, string.Empty, ASSETBUNDLE_TAG.NONE, typeof(Object), false);
	}

	/// <summary>
	/// キャラ用テクスチャのDL
	/// DLしたテクスチャはAssetBundleResourceのInstanceで取得すること
	/// </summary>
	/// <param name="unCharaID">キャラマスタのID</param>
	/// <returns></returns>
	public static AssetBundleResource RequestCharaTexture(uint unCharaID)
	{
		// このリソースはないのでDLせず
		if (unCharaID == 0)
		{
			return null;
		}

		if (Singleton<AssetBundleManager>.Instance == null)
		{
			Debug.LogError("AssetBundleManager None!");
			return null;
		}

		string strBundleName = GetCharaMeshAssetBundleName(unCharaID);

		// テクスチャのファイル名を作成する
		string strTextureName = string.Empty;
		// Same three-digit padding as the prefab name: ID 42 requests "tex_chara_l_042" from
		// bundle "Unit_0042", loaded as a Texture.
		if (unCharaID < 1000)
		{
			if (unCharaID < 100)
			{
				strTextureName += "0";
			}
			if (unCharaID < 10)
			{
				strTextureName += "0";
			}
		}
		else
		{
			if (unCharaID < 1000)
			{
				strTextureName += "0";
			}
			if (unCharaID < 100)
			{
				strTextureName += "0";
			}
			if (unCharaID < 10)
			{
				strTextureName += "0";
			}
		}
		strTextureName += unCharaID;

		return Singleton<AssetBundleManager>.Instance.Request(strBundleName, "tex_chara_l_" + strTextureName, ASSETBUNDLE_TAG.NONE, typeof(Texture));
	}
}
