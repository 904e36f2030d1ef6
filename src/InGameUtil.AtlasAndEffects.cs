/*
 * Static battle helpers that read scene-wide state from two singletons: SceneObjReferGameMain,
 * which holds panel atlases, effect prefabs and anchors, and InGameManager, which holds the party
 * and a panel-sprite cache. One group of helpers computes combat numbers: a hand-size damage
 * multiplier, a weak/guard/normal class from an element rate, and a fixed element pairing. Another
 * group places board cells in world space. The sprite path finds the first panel atlas holding a
 * named sprite, either through GetPanelAtlas or through the cached variant. It then converts that
 * sprite's pixel rectangle into texture offset and scale on a renderer's material or on a bare
 * material. GetSkillEffect yields an anchor ID and an effect object, and GetAnchorObject turns
 * that ID into a parent object. The remaining helpers pick sound effects and test whether a party
 * slot's leader skill has certain flags set.
 */
using UnityEngine;

public static partial class InGameUtil
{
    // 手札枚数による倍率補正計算
    public static float GetSkillCountRate(int nSkillCount)
    {
        // Only cards beyond the first earn a bonus step, so a hand of n cards adds n − 1 steps to
        // the base of 1.0.
        int nCount = nSkillCount - 1;

        // Zero or negative card counts clamp to zero steps, so an empty hand still yields exactly
        // 1.0 and never a multiplier below one.
        if (nCount < 0)
        {
            nCount = 0;
        }

        // 基数補正
        float fCalcGraphRate = 0.250f;

        // 基数補正の計算
        fCalcGraphRate += PassiveChkHandsRate();

        // The per-card rate is clamped after the passive bonus is added. Below DEF_INGAME_DB_RATE
        // it is raised to that floor plus DEF_INGAME_AVOID_ERROR, and above 10.0 it is capped at
        // 10.0.
        if (fCalcGraphRate < DEF_INGAME_DB_RATE)
        {
            fCalcGraphRate = DEF_INGAME_DB_RATE;

            // クリッピングの時に、誤差回避の微小値を足す (Assert 用)
            fCalcGraphRate += DEF_INGAME_AVOID_ERROR;
        }
        else if (fCalcGraphRate > 10.0f)
        {
            // 倍率上限
            fCalcGraphRate = 10.0f;
        }

        // Example, assuming the passive adds 0 and 0.25 passes the clamp: 4 cards give 1 + 3 ×
        // 0.25 = 1.75. One card gives 1.0 whatever the rate, because nCount is 0.
        return (1.0f + ((float)nCount * fCalcGraphRate));
    }

    // カード属性補正 
    public static EDAMAGE_TYPE GetSkillElementAffinity(int elem, int targetElem)
    {
        // Only the side of 1.0 on which the rate falls is kept. Its magnitude is dropped, so 1.1
        // and 3.0 both classify the same way.
        float nCardElemtRate = GetSkillElementRate(elem, targetElem);

        // A rate of exactly 1.0 stays NORMAL. For example, 0.5 becomes GUARD and 2.0 becomes WEEK.
        EDAMAGE_TYPE nDmgType = EDAMAGE_TYPE.eDAMAGE_TYPE_NORMAL;
        if (nCardElemtRate < 1.0f)
        {
            nDmgType = EDAMAGE_TYPE.eDAMAGE_TYPE_GUARD;
        }
        else if (nCardElemtRate > 1.0f)
        {
            nDmgType = EDAMAGE_TYPE.eDAMAGE_TYPE_WEEK;
        }
        return nDmgType;
    }

    // 属性相性テーブルを取得
    public static int GetElementAffinity(int elem)
    {
        // Each element maps to one partner element. FIRE→WATER, WATER→WOOD and WOOD→FIRE form a
        // three-way cycle, while LIGHT and DARK map to each other.
        switch (elem)
        {
            // 「火」→「水」
            case (int)MasterDataDefineLabel.ElementType.FIRE:
                return (int)MasterDataDefineLabel.ElementType.WATER;

            // 「水」→「風」
            case (int)MasterDataDefineLabel.ElementType.WATER:
                return (int)MasterDataDefineLabel.ElementType.WOOD;

            // 「風」→「火」
            case (int)MasterDataDefineLabel.ElementType.WOOD:
                return (int)MasterDataDefineLabel.ElementType.FIRE;

            // 「光」→「闇」
            case (int)MasterDataDefineLabel.ElementType.LIGHT:
                return (int)MasterDataDefineLabel.ElementType.DARK;

            // 「闇」→「光」
            case (int)MasterDataDefineLabel.ElementType.DARK:
                return (int)MasterDataDefineLabel.ElementType.LIGHT;
        }
        // Every element without a case, such as ALL or HEART, falls through to 0 instead of a
        // partner element.
        return 0;
    }

    // 枠の中心座標を取得
    public static Vector3 GetCellCenter(int nCellX, int nCellZ)
    {
        // Turns a board cell index into a world position on the y = 0 plane, with each cell one
        // unit wide.
        Vector3 cPos;
        // With the +0.5 correction below, this reduces to x = nCellX − 2 and z = −(nCellZ − 2).
        // Example: cell (0,0) → (−2, 0, 2), cell (2,2) → the origin, and cell (4,1) → (2, 0, 1).
        cPos.x = ((float)nCellX * 1.0f) - 2.5f;
        cPos.y = 0.0f;
        cPos.z = ((float)nCellZ * 1.0f) - 2.5f;

        // 中心座標への補正
        cPos.x = cPos.x + 0.5f;
        cPos.z = cPos.z + 0.5f;
        // The Z sign flip makes a larger row index move toward negative world Z. Dropping it would
        // mirror the board front to back.
        cPos.z = cPos.z * -1.0f;

        return cPos;
    }

    // アトラスのスプライト名からシェーダーマテリアルに適用する (ポインタ参照で受け取る)
    public static bool SetPanelAtlasToMaterial(ref GameObject obj, string sprite_name, bool reverse)
    {
        // Null inputs return false before any atlas search, so false here means no material was
        // changed.
        if (obj == null)
        {
            return false;
        }

        if (sprite_name == null)
        {
            return false;
        }

        UIAtlas.Sprite cGetSprite = null;
        // Searches every panel atlas in array order. cGetSprite receives the sprite from the first
        // atlas that contains the name.
        UIAtlas atlas = GetPanelAtlas(sprite_name, ref cGetSprite);

        // Testing only the sprite is enough: GetPanelAtlas returns a non-null atlas only when it
        // has just found the sprite, and this caller starts cGetSprite as null.
        if (cGetSprite == null)
        {
            // On a miss, the unknown sprite name is written to the error log, which lets a
            // mistyped name be traced.
            Debug.LogError(sprite_name);
            return false;
        }

        // The result of SetAtlasSpriteToMaterial is not checked, so true here only means the
        // sprite was found. An object with no renderer or material still leaves this method
        // returning true.
        SetAtlasSpriteToMaterial(ref obj, atlas, cGetSprite, reverse);
        return true;
    }

    // アトラスのスプライト名からシェーダーマテリアルに適用する (ポインタ参照で受け取る)
    public static bool SetPanelAtlasToMaterial(ref Material cMaterial, string sprite_name, bool reverse)
    {
        // This overload does the same lookup but writes UVs into the given material instead of
        // into an object's renderer material.
        if (cMaterial == null)
        {
            return false;
        }

        if (sprite_name == null)
        {
            return false;
        }

        UIAtlas.Sprite cGetSprite = null;
        // As in the GameObject overload, a non-null cGetSprite after this call implies a non-null
        // atlas.
        UIAtlas atlas = GetPanelAtlas(sprite_name, ref cGetSprite);

        if (cGetSprite == null)
        {
            Debug.LogError(sprite_name);
            return false;
        }

        // The offset and scale math lives in the Material overload of SetAtlasToMaterial, which
        // mirrors SetAtlasSpriteToMaterial.
        SetAtlasToMaterial(ref cMaterial, atlas, cGetSprite, reverse);
        return true;
    }

    // アトラスのスプライトからシェーダーマテリアルに適用する (ポインタ参照で受け取る)
    public static bool SetAtlasTextureToMaterial(ref GameObject obj, UIAtlas atlas)
    {
        // Only the texture is replaced; offset and scale are left as they were. A material that
        // was earlier set to a sprite therefore keeps showing the same UV sub-rectangle, now taken
        // from this atlas texture.
        if ((obj == null) || (atlas == null))
        {
            return false;
        }

        // The object must carry a Renderer with a material, otherwise the method returns false and
        // nothing is written.
        if ((obj.renderer == null) || (obj.renderer.material == null))
        {
            return false;
        }

        // マテリアルのプロパティにアトラステクスチャをセットする
        obj.renderer.material.mainTexture = atlas.texture;
        return true;
    }

    // アトラスのスプライトからシェーダーマテリアルに適用する (ポインタ参照で受け取る)
    public static bool SetAtlasToMaterial(ref GameObject obj, UIAtlas atlas, string sprite_name, bool reverse)
    {
        // Unlike SetPanelAtlasToMaterial, the name is looked up only in the atlas passed in, with
        // no search across the panel atlas list.
        if ((obj == null) || (atlas == null) || (sprite_name == null))
        {
            return false;
        }

        // A null result means this atlas lacks the name. It is logged and false is returned,
        // leaving the material untouched.
        UIAtlas.Sprite cGetSprite = atlas.GetSprite(sprite_name);
        if (cGetSprite == null)
        {
            Debug.LogError(sprite_name);
            return false;
        }

        SetAtlasSpriteToMaterial(ref obj, atlas, cGetSprite, reverse);
        return true;
    }

    // アトラスのスプライトからシェーダーマテリアルに適用する (ポインタ参照で受け取る)
    public static bool SetAtlasSpriteToMaterial(ref GameObject obj, UIAtlas atlas, UIAtlas.Sprite sprite, bool reverse)
    {
        // All guards run before any renderer property is written, so a false return never leaves a
        // half-updated material.
        if ((obj == null) || (atlas == null) || (sprite == null))
        {
            return false;
        }

        if ((obj.renderer == null) || (obj.renderer.material == null))
        {
            return false;
        }

        // Converts the sprite's inner pixel rectangle into UV scale and offset across the whole
        // atlas texture. The division by texture width and height is what maps pixels into the 0–1
        // range.
        Vector2 cScale = new Vector2(0.0f, 0.0f);
        Vector2 cOffset = new Vector2(0.0f, 0.0f);

        // 反転させて表示させる画像の場合
        if (reverse == true)
        {
            // In the reversed path both scale components are negative. Together with the
            // far-corner offset below, this samples the same rectangle backwards on both axes,
            // showing the image turned 180 degrees.
            cScale.x = -1.0f * (sprite.inner.width / atlas.texture.width);
            cScale.y = -1.0f * (sprite.inner.height / atlas.texture.height);

            // Example for a 1024×1024 atlas with inner (x 256, y 0, w 128, h 128): scale is
            // (−0.125, −0.125), offset x is (256 + 128) / 1024 = 0.375 and offset y is 1024 / 1024
            // = 1.0. Sampling therefore starts at the rectangle's right and top edges.
            cOffset.x = (sprite.inner.x + sprite.inner.width) / atlas.texture.width;
            cOffset.y = (atlas.texture.height - sprite.inner.y) / atlas.texture.height;
        }
        else
        {
            // For the same sprite, unreversed scale is (0.125, 0.125), so the material shows only
            // one eighth of the atlas on each axis.
            cScale.x = sprite.inner.width / atlas.texture.width;
            cScale.y = sprite.inner.height / atlas.texture.height;

            cOffset.x = sprite.inner.x / atlas.texture.width;
            // The formula subtracts from the texture height, treating inner.y as a distance down
            // from the top edge, while texture offset y counts upward from the bottom. For the
            // example sprite this gives (1024 − 0 − 128) / 1024 = 0.875, with offset x = 256 /
            // 1024 = 0.25.
            cOffset.y = (atlas.texture.height - sprite.inner.y - sprite.inner.height) / atlas.texture.height;
        }

        // マテリアルのプロパティにアトラステクスチャをセットする
        obj.renderer.material.mainTexture = atlas.texture;
        // Offset and scale are only meaningful for this atlas texture, so all three properties are
        // written together.
        obj.renderer.material.mainTextureOffset = cOffset; // Offset
        obj.renderer.material.mainTextureScale = cScale;  // Scale
        return true;
    }

    // アトラスのスプライトからシェーダーマテリアルに適用する (ポインタ参照で受け取る)
    public static bool SetAtlasToMaterial(ref Material mat, UIAtlas atlas, UIAtlas.Sprite sprite, bool reverse)
    {
        // Material-based copy of the UV computation in SetAtlasSpriteToMaterial. A change to the
        // math in one method has to be made in the other for both call paths to match.
        if ((atlas == null) || (sprite == null))
        {
            return false;
        }

        if (mat == null)
        {
            return false;
        }

        // Same scale and offset rules as the GameObject version, including the negative-scale
        // reversed case.
        Vector2 cScale = new Vector2(0.0f, 0.0f);
        Vector2 cOffset = new Vector2(0.0f, 0.0f);

        // 反転させて表示させる画像の場合
        if (reverse == true)
        {
            cScale.x = -1.0f * (sprite.inner.width / atlas.texture.width);
            cScale.y = -1.0f * (sprite.inner.height / atlas.texture.height);

            cOffset.x = (sprite.inner.x + sprite.inner.width) / atlas.texture.width;
            cOffset.y = (atlas.texture.height - sprite.inner.y) / atlas.texture.height;
        }
        else
        {
            cScale.x = sprite.inner.width / atlas.texture.width;
            cScale.y = sprite.inner.height / atlas.texture.height;

            cOffset.x = sprite.inner.x / atlas.texture.width;
            cOffset.y = (atlas.texture.height - sprite.inner.y - sprite.inner.height) / atlas.texture.height;
        }

        // マテリアルのプロパティにアトラステクスチャをセットする
        mat.mainTexture = atlas.texture;
        mat.mainTextureOffset = cOffset; // Offset
        mat.mainTextureScale = cScale;  // Scale
        return true;
    }

    // パネル用のアトラスを取得(スプライト名が一致する、初めに見つかったアトラス)
    public static UIAtlas GetPanelAtlas(string strSprite)
    {
        // Convenience overload for callers that only need the atlas; the found sprite is
        // discarded.
        UIAtlas.Sprite rcGetSprite = null;
        return GetPanelAtlas(strSprite, ref rcGetSprite);
    }

    // パネル用のアトラスを取得(スプライト名が一致する、初めに見つかったアトラス)  スプライト名と、スプライトのポインタ取得用
    public static UIAtlas GetPanelAtlas(string strSprite, ref UIAtlas.Sprite rcGetSprite)
    {
        // If the scene reference or its atlas array is missing, the method logs an error and
        // returns null without touching rcGetSprite.
        if (Singleton<SceneObjReferGameMain>.Instance == null || Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjPanel == null)
        {
            Debug.LogError("AtlasPanel None ... ");
            return null;
        }

        // Array order is priority: when the same sprite name exists in several atlases, the lowest
        // index wins.
        int nCount = Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjPanel.Length;

        // パネルのアトラスから検索
        for (int i = 0; i < nCount; ++i)
        {
            // Null slots in the atlas array are skipped rather than treated as a failure.
            if (Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjPanel[i] == null)
            {
                continue;
            }

            // rcGetSprite is overwritten for each non-null atlas checked. After a failed search it
            // is null if at least one atlas was checked, and otherwise it keeps the caller's
            // value.
            rcGetSprite = Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjPanel[i].GetSprite(strSprite);

            // 見つからない時は、次を検索する
            if (rcGetSprite == null)
            {
                continue;
            }

            // Returned only right after a non-null sprite is found, so a non-null atlas always
            // comes paired with a valid rcGetSprite.
            return Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjPanel[i];
        }

        // Reached when no atlas has the name; the caller learns this from the null return.
        return null;
    }

    // パネル用のアトラスを取得(スプライト名が一致する、初めに見つかったアトラス)  スプライト名と、スプライトのポインタ取得用
    public static UIAtlas GetPanelAtlasSpriteCached(string strSprite, ref UIAtlas.Sprite rcGetSprite)
    {
        // With no InGameManager, the method returns null at once. It skips the uncached search too
        // and does not touch rcGetSprite.
        if (Singleton<InGameManager>.HasInstance == false)
        {
            return null;
        }

        InGameManager rcInGameMgr = Singleton<InGameManager>.Instance;

        // The cache is consulted only while this flag is set. This method reads the cache but
        // never fills it.
        if (rcInGameMgr.m_bHasPanelSpriteChached == true)
        {
            // キャッシュから該当スプライトを検索
            int nCacheLength = rcInGameMgr.m_lcPanelSpriteChached.GetLength();

            for (int i = 0; i < nCacheLength; ++i)
            {
                // Linear scan by exact sprite name; the first match wins. Every cached entry needs
                // a non-null m_cSprite, because its name is read unconditionally.
                if (rcInGameMgr.m_lcPanelSpriteChached[i].m_cSprite.name == strSprite)
                {
                    rcGetSprite = rcInGameMgr.m_lcPanelSpriteChached[i].m_cSprite;
                    // On a hit, the cached atlas and sprite are returned as a pair, with no check
                    // that the atlas is still in the panel atlas list.
                    return rcInGameMgr.m_lcPanelSpriteChached[i].m_cAtlas;
                }
            }
        }

        // A cache miss, or a disabled cache, falls back to the full panel search, so a missing
        // entry costs time but still finds the sprite.
        return GetPanelAtlas(strSprite, ref rcGetSprite);
    }

    // スキルの Anchor 情報と、スキルの発動エフェクトを取得
    public static void GetSkillEffect(int effLabel, ref int out_anchor, ref GameObject out_effect)
    {
        // Defaults for labels with no case: effect null, anchor 0.
        int nAnchor = 0;
        GameObject obj = null;

        // Labels 1–60 form six blocks of ten: Naught, Fire, Water, Wind, Light and Dark. In each
        // block the first four (MA_00, MA_01, MM_00, MM_01) use anchor 0 and the last six
        // (SA_00–SA_02, SM_00–SM_02) use anchor 2. Example: label 27 is the Water block's seventh
        // entry, so it gives m_EffectWater_SA_02 with anchor 2.
        switch (effLabel)
        {
            // Every case reads Singleton<SceneObjReferGameMain>.Instance without a null test, so
            // the scene reference must exist before any known label is passed. Only the default
            // branch avoids it.
            case 1:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_MA_00;
                break;
            case 2:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_MA_01;
                break;
            case 3:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_MM_00;
                break;
            case 4:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_MM_01;
                break;
            case 5:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_SA_00;
                break;
            case 6:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_SA_01;
                break;
            case 7:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_SA_02;
                break;
            case 8:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_SM_00;
                break;
            case 9:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_SM_01;
                break;
            case 10:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_SM_02;
                break;
                // 火
            case 11:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_MA_00;
                break;
            case 12:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_MA_01;
                break;
            case 13:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_MM_00;
                break;
            case 14:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_MM_01;
                break;
            case 15:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_SA_00;
                break;
            case 16:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_SA_01;
                break;
            case 17:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_SA_02;
                break;
            case 18:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_SM_00;
                break;
            case 19:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_SM_01;
                break;
            case 20:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_SM_02;
                break;
            // 水
            case 21:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_MA_00;
                break;
            case 22:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_MA_01;
                break;
            case 23:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_MM_00;
                break;
            case 24:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_MM_01;
                break;
            case 25:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_SA_00;
                break;
            case 26:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_SA_01;
                break;
            case 27:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_SA_02;
                break;
            case 28:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_SM_00;
                break;
            case 29:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_SM_01;
                break;
            case 30:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_SM_02;
                break;
            // 風
            case 31:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_MA_00;
                break;
            case 32:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_MA_01;
                break;
            case 33:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_MM_00;
                break;
            case 34:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_MM_01;
                break;
            case 35:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_SA_00;
                break;
            case 36:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_SA_01;
                break;
            case 37:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_SA_02;
                break;
            case 38:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_SM_00;
                break;
            case 39:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_SM_01;
                break;
            case 40:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_SM_02;
                break;
            // 光
            case 41:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_MA_00;
                break;
            case 42:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_MA_01;
                break;
            case 43:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_MM_00;
                break;
            case 44:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_MM_01;
                break;
            case 45:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_SA_00;
                break;
            case 46:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_SA_01;
                break;
            case 47:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_SA_02;
                break;
            case 48:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_SM_00;
                break;
            case 49:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_SM_01;
                break;
            case 50:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_SM_02;
                break;
            // 闇
            case 51:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_MA_00;
                break;
            case 52:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_MA_01;
                break;
            case 53:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_MM_00;
                break;
            case 54:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_MM_01;
                break;
            case 55:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_SA_00;
                break;
            case 56:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_SA_01;
                break;
            case 57:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_SA_02;
                break;
            case 58:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_SM_00;
                break;
            case 59:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_SM_01;
                break;
            case 60:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_SM_02;
                break;
            // 回復
            case 61:
                // Heal labels 61–65 use anchor 1, which is the only value that GetAnchorObject
                // sends to m_AnchorBottom.
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_00;
                break;
            case 62:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_01;
                break;
            case 63:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_02;
                break;
            case 64:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_03;
                break;
            // 回復(ドレイン)
            case 65:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_SP;
                break;
            // ダメージ(出血)
            case 68:
                // Label 68 uses anchor 2 and label 69 uses anchor 0. Labels 66 and 67 have no case
                // and reach the default.
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectBlood;
                break;
            // ダメージ(毒)
            case 69:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectPoison;
                break;
            // 敵味方バフ
            case 70:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectBuff;
                break;
            // 敵味方デバフ
            case 71:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDebuff;
                break;
            // 敵スキル「火」「水」「風」「光」「闇」「無」
            case 72:
                // Labels 72–79 are not in element order: 72 fire, 75 wind, 76 water, 77 light, 78
                // dark, 79 naught, and 73/74 are the buff/debuff cases further down. The order of
                // cases in the source does not affect which one matches.
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillFire00;
                break;
            case 75:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillWind00;
                break;
            case 76:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillWater00;
                break;
            case 77:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillLight00;
                break;
            case 78:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillDark00;
                break;
            case 79:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillNaught00;
                break;
            // 敵攻撃の回復ブレイク
            case 92:
                // Label 92 uses anchor 2 while its sibling 93 uses anchor 0, matching the split
                // between the HM_S and HM_M groups below.
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillHeal_S;
                break;
            // 敵攻撃の回復フルブレイク
            case 93:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillHeal_M;
                break;
            // 敵第二攻撃バフ
            case 73:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillBuff;
                break;
            // 敵第二攻撃デバフ
            case 74:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemySkillDebuff;
                break;
            // ホーミング・フルブレイク
            case 86:
                nAnchor = 0;
                // Labels 86–91 (HM_M) all use anchor 0 and labels 80–85 (HM_S) all use anchor 2.
                // Both groups run Fire, Water, Wind, Light, Dark, Naught in that order.
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_M_Fire;
                break;
            case 87:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_M_Water;
                break;
            case 88:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_M_Wind;
                break;
            case 89:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_M_Light;
                break;
            case 90:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_M_Dark;
                break;
            case 91:
                nAnchor = 0;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_M_Naught;
                break;
            // ホーミング・ブレイク
            case 80:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_S_Fire;
                break;
            case 81:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_S_Water;
                break;
            case 82:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_S_Wind;
                break;
            case 83:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_S_Light;
                break;
            case 84:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_S_Dark;
                break;
            case 85:
                nAnchor = 2;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_Effect_HM_S_Naught;
                break;
            case 94:
                nAnchor = 1;
                // Labels 94 and 95 use anchor 1, like the heal and player-side buff effects.
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectPlayerSkillBuff;
                break;
            case 95:
                nAnchor = 1;
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectPlayerSkillDebuff;
                break;
            default:
                // Any other label, including 0, 66, 67 and anything above 95, yields a null effect
                // with anchor 0. Callers have to test out_effect for null before using it.
                obj = null;
                break;
        }
        // Both outputs are always written, so a caller's previous values are replaced even for an
        // unknown label.
        out_anchor = nAnchor;
        out_effect = obj;
    }

    // 指定した anchor オブジェクトを呼び出す
    public static GameObject GetAnchorObject(int anchorID)
    {
        // Only ID 1 has its own target. IDs 0, 2 and every other value share m_InstanceGroup2DRoot
        // through the default, so the anchor 2 that GetSkillEffect returns also resolves to the 2D
        // root.
        GameObject rcObj = null;
        switch (anchorID)
        {
            // 1 以外は、 2D Anchor が適正
            case 1:
                rcObj = Singleton<SceneObjReferGameMain>.Instance.m_AnchorBottom;
                break;
            case 0:
            default:
                rcObj = Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot;
                break;
        }
        return rcObj;
    }

    // リーダースキルのエフェクトを取得
    public static GameObject GetEffectLeaderSkill(int element)
    {
        // Each of the six element values picks that element's MM_01 effect, with WOOD mapped to
        // the Wind effect. The ALL element takes the Naught one.
        GameObject obj = null;
        switch (element)
        {
            case (int)MasterDataDefineLabel.ElementType.ALL:
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectNaught_MM_01;
                break;
            case (int)MasterDataDefineLabel.ElementType.FIRE:
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectFire_MM_01;
                break;
            case (int)MasterDataDefineLabel.ElementType.WATER:
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWater_MM_01;
                break;
            case (int)MasterDataDefineLabel.ElementType.LIGHT:
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectLight_MM_01;
                break;
            case (int)MasterDataDefineLabel.ElementType.DARK:
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectDark_MM_01;
                break;
            case (int)MasterDataDefineLabel.ElementType.WOOD:
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectWind_MM_01;
                break;
            // HEART and any unlisted element share m_EffectHeal_00. This method therefore returns
            // null only if that scene field itself is null.
            case (int)MasterDataDefineLabel.ElementType.HEART:
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_00;
                break;
            default:
                obj = Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_00;
                break;
        }
        return obj;
    }

    // リーダースキルの SE を再生
    public static void PlayLeaderSkillSE(int effLabel)
    {
        // The same sound plays whatever effLabel is passed.
        SoundUtil.PlaySE(SEID.SE_BATLE_SKILL_EXEC);
    }

    // スキルの SE を再生
    public static void PlayActiveSkillSE(int type, int element)
    {
        // The sound is chosen first by skill type and, for the two attack types, then by element.
        // Skill types with no case play nothing.
        switch (type)
        {
            // 攻撃系スキル
            case (int)MasterDataDefineLabel.SkillType.ENUM_SKILL_TYPE_ACT_ATK_ACTIVE:          // パワー攻撃
            case (int)MasterDataDefineLabel.SkillType.ENUM_SKILL_TYPE_ACT_ATK:                 // コンボ攻撃
                {
                    // 属性攻撃・空攻撃
                    switch (element)
                    {
                        // ALL plays the naught attack sound and HEART plays the heal sound. Any
                        // element without a case plays the generic skill execution sound, so an
                        // attack always plays something.
                        case (int)MasterDataDefineLabel.ElementType.FIRE:
                            SoundUtil.PlaySE(SEID.SE_BATTLE_ATTACK_FIRE);
                            break;
                        case (int)MasterDataDefineLabel.ElementType.WATER:
                            SoundUtil.PlaySE(SEID.SE_BATTLE_ATTACK_WATER);
                            break;
                        case (int)MasterDataDefineLabel.ElementType.WOOD:
                            SoundUtil.PlaySE(SEID.SE_BATTLE_ATTACK_WIND);
                            break;
                        case (int)MasterDataDefineLabel.ElementType.ALL:
                            SoundUtil.PlaySE(SEID.SE_BATTLE_ATTACK_NAUGHT);
                            break;
                        case (int)MasterDataDefineLabel.ElementType.LIGHT:
                            SoundUtil.PlaySE(SEID.SE_BATTLE_ATTACK_LIGHT);
                            break;
                        case (int)MasterDataDefineLabel.ElementType.DARK:
                            SoundUtil.PlaySE(SEID.SE_BATTLE_ATTACK_DARK);
                            break;
                        case (int)MasterDataDefineLabel.ElementType.HEART:
                            SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
                            break;
                        default:
                            SoundUtil.PlaySE(SEID.SE_BATLE_SKILL_EXEC);
                            break;
                    }
                }
                break;
            // デバフ系スキル
            case (int)MasterDataDefineLabel.SkillType.ENUM_SKILL_TYPE_ACT_DEBUF_ACTIVE:    // パワーデバフ
            case (int)MasterDataDefineLabel.SkillType.ENUM_SKILL_TYPE_ACT_DEBUF:           // デバフ
                {
                    // Both debuff variants share one sound, with no element lookup.
                    SoundUtil.PlaySE(SEID.SE_BATTLE_DEBUFF);
                }
                break;
            // 回復系スキル
            case (int)MasterDataDefineLabel.SkillType.ENUM_SKILL_TYPE_ACT_HEAL_ACTIVE:     // HP回復(特)
            case (int)MasterDataDefineLabel.SkillType.ENUM_SKILL_TYPE_ACT_HEAL:            // HP回復(耐)
                {
                    // Both heal variants share the heal sound that HEART attacks also use.
                    SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
                }
                break;
            // バフ系スキル
            case (int)MasterDataDefineLabel.SkillType.ENUM_SKILL_TYPE_ACT_BUF:       // 能力アップ
                {
                    SoundUtil.PlaySE(SEID.SE_BATTLE_BUFF);
                }
                break;
            default:
                break;
        }
    }

    // リーダースキル所持の判定
    public static bool CheckPreLeaderSkill(int nCharaID)
    {
        // Only party slots 0 through 4 are accepted; any other index returns false before the
        // party array is read.
        if ((nCharaID < 0) || (nCharaID >= 5))
        {
            return false;
        }

        // The friend registration check runs before the manager null checks, so it is called with
        // any index in range.
        if (ChkFriendRegisterStatus(nCharaID) == false)
        {
            return false;
        }

        if (Singleton<InGameManager>.Instance == null)
        {
            return false;
        }

        if (Singleton<InGameManager>.Instance.m_PlayerPartyChara == null)
        {
            return false;
        }

        // The slot may be empty; a null entry is treated as having no leader skill.
        CharaOnce chara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[nCharaID];

        if (chara == null)
        {
            return false;
        }

        if (chara.m_bHasCharaMasterDataParam == false)
        {
            return false;
        }

        MasterDataSkillLeader cMasterDataSkillLeader = null;
        // Resolves the character's leader skill ID to its master record through the cached lookup.
        // A failed lookup means no leader skill.
        if (GetMasterDataSkillLeaderChached(chara.m_CharaMasterDataParam.skill_leader, out cMasterDataSkillLeader) == false)
        {
            return false;
        }

        // Every branch below only sets true, so the chain acts as a plain OR and its order does
        // not change the result. The answer is true when any listed _active field equals 2, or
        // when skill_type is POINT, GOLD, GETTIME or REDUCE_HP.
        bool bGetResult = false;

        if (cMasterDataSkillLeader.skill_decline_dmg_active == 2)
        {
            bGetResult = true;
        }
        // 各キャラのパワーが上がる
        else if (cMasterDataSkillLeader.skill_hpdown_powup_active == 2)
        {
            bGetResult = true;
        }
        // ダメージを軽減
        else if (cMasterDataSkillLeader.skill_hpfull_guard_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_hpfull_powup_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_initiative_atk_active == 2)
        {
            bGetResult = true;
        }
        // スキルチャージ速度アップ
        else if (cMasterDataSkillLeader.skill_quick_time_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_recovery_battle_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_recovery_support_active == 2)
        {
            bGetResult = true;
        }
        // 攻撃時HP回復
        else if (cMasterDataSkillLeader.skill_recovery_atk_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_powup_kind_active == 2)
        {
            bGetResult = true;
        }
        //取得カードタイプに応じて各キャラのパワーが上がる
        else if (cMasterDataSkillLeader.skill_powup_elem_active == 2)
        {
            bGetResult = true;
        }
        // 取得したカードの枚数に応じて各キャラのパワーが上がる
        else if (cMasterDataSkillLeader.skill_mekuri_powup_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_recovery_move_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_recovery_battle_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_transform_card_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_damageup_color_active == 2)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_damageup_hands_active == 2)
        {
            bGetResult = true;
        }
        // スキル得点
        else if (cMasterDataSkillLeader.skill_type == (int)MasterDataDefineLabel.SkillLeaderType.ENUM_SKILL_LEADER_TYPE_POINT)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_type == (int)MasterDataDefineLabel.SkillLeaderType.ENUM_SKILL_LEADER_TYPE_GOLD)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_type == (int)MasterDataDefineLabel.SkillLeaderType.ENUM_SKILL_LEADER_TYPE_GETTIME)
        {
            bGetResult = true;
        }
        else if (cMasterDataSkillLeader.skill_type == (int)MasterDataDefineLabel.SkillLeaderType.ENUM_SKILL_LEADER_TYPE_REDUCE_HP)
        {
            bGetResult = true;
        }
        // False here means the record exists but none of the tested fields or types matched.
        return bGetResult;
    }
    // リーダースキル所持の判定
    public static bool CheckLaeaderSkill(int nCharaID)
    {
        // Runs the same guard sequence as CheckPreLeaderSkill. A change to one guard list should
        // be mirrored in the other for the two checks to agree on which slots are valid.
        if ((nCharaID < 0) || (nCharaID >= 5))
        {
            return false;
        }

        if (ChkFriendRegisterStatus(nCharaID) == false)
        {
            return false;
        }

        if (Singleton<InGameManager>.Instance == null)
        {
            return false;
        }

        if (Singleton<InGameManager>.Instance.m_PlayerPartyChara == null)
        {
            return false;
        }

        CharaOnce chara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[nCharaID];

        if (chara == null)
        {
            return false;
        }

        if (chara.m_bHasCharaMasterDataParam == false)
        {
            return false;
        }

        MasterDataSkillLeader cMasterDataSkillLeader = null;
        // Uses the same cached master lookup as CheckPreLeaderSkill, so both methods read one
        // leader skill record per character.
        if (GetMasterDataSkillLeaderChached(chara.m_CharaMasterDataParam.skill_leader, out cMasterDataSkillLeader) == false)
        {
            return false;
        }
        // Only skill_follow_atk_active is tested here. That field is not in CheckPreLeaderSkill's
        // list, so a leader skill with only this flag at 2 passes this check and fails the other.
        if (cMasterDataSkillLeader.skill_follow_atk_active == 2)
        {
            return true;
        }
        return false;
    }
}
