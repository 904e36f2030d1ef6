/*
 * Maps a character's fix_id to one of fifty icon atlases, each covering a block of 200 IDs in a
 * plain and an alpha variant, and to a sprite name inside that atlas. GetCharaIconAtlas picks the
 * block, asks ResidentResourceManager for its atlas and reports the block index through a ref
 * parameter. GetCharaIconSpriteName zero-pads the ID. SetupCharaIcon combines both, assigns the
 * sprite to a GameObject through UnityUtil, and returns the block index.
 */
using UnityEngine;

//-------------------
public class ResidentResourceUtil
{
    //=========================================================
    // アトラス取得(キャラ)
    //=========================================================
    public static UIAtlas GetCharaIconAtlas(uint unCharaID,  bool bAlpha = false)
    {
        int nIconAccessNum = 0;
        // The block index is computed and then discarded, so callers of this overload get only the
        // atlas.
        return GetCharaIconAtlas(unCharaID, bAlpha, ref nIconAccessNum);
    }
    
    public static UIAtlas GetCharaIconAtlas(uint unCharaID, bool bAlpha, ref int rnIconAccessNum)
    {
        // The chain below amounts to index = unCharaID / 200, capped at 49, with the resource pair
        // for that block; for example, ID 450 falls in 400–599 and gets index 2.
        RESIDENT_RESOURCE eResourceType = RESIDENT_RESOURCE.UNIT_ICON_0000_0199;
        int nIconAccessNum = 0;
        if(unCharaID < 200){
            // bAlpha only switches between the two resources of a block and never changes the
            // index.
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_0000_0199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_0000_0199;
            nIconAccessNum = 0;
        }
        else if(unCharaID < 400){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_0200_0399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_0200_0399;
            nIconAccessNum = 1;
        }
        else if(unCharaID < 600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_0400_0599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_0400_0599;
            nIconAccessNum = 2;
        }
        else if(unCharaID < 800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_0600_0799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_0600_0799;
            nIconAccessNum = 3;
        }
        else if(unCharaID < 1000){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_0800_0999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_0800_0999;
            nIconAccessNum = 4;
        }
        else if(unCharaID < 1200){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_1000_1199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_1000_1199;
            nIconAccessNum = 5;
        }
        else if(unCharaID < 1400){
            // Example: ID 1234 is not below 1200 but is below 1400, so it gets the 1200–1399 pair
            // and index 6.
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_1200_1399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_1200_1399;
            nIconAccessNum = 6;
        }
        else if(unCharaID < 1600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_1400_1599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_1400_1599;
            nIconAccessNum = 7;
        }
        else if(unCharaID < 1800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_1600_1799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_1600_1799;
            nIconAccessNum = 8;
        }
        else if(unCharaID < 2000){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_1800_1999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_1800_1999;
            nIconAccessNum = 9;
        }
        else if(unCharaID < 2200){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_2000_2199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_2000_2199;
            nIconAccessNum = 10;
        }
        else if(unCharaID < 2400){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_2200_2399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_2200_2399;
            nIconAccessNum = 11;
        }
        else if(unCharaID < 2600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_2400_2599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_2400_2599;
            nIconAccessNum = 12;
        }
        else if(unCharaID < 2800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_2600_2799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_2600_2799;
            nIconAccessNum = 13;
        }
        else if(unCharaID < 3000){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_2800_2999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_2800_2999;
            nIconAccessNum = 14;
        }
        else if(unCharaID < 3200){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_3000_3199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_3000_3199;
            nIconAccessNum = 15;
        }
        else if(unCharaID < 3400){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_3200_3399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_3200_3399;
            nIconAccessNum = 16;
        }
        else if(unCharaID < 3600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_3400_3599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_3400_3599;
            nIconAccessNum = 17;
        }
        else if(unCharaID < 3800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_3600_3799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_3600_3799;
            nIconAccessNum = 18;
        }
        else if(unCharaID < 4000){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_3800_3999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_3800_3999;
            nIconAccessNum = 19;
        }
        else if(unCharaID < 4200){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_4000_4199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_4000_4199;
            nIconAccessNum = 20;
        }
        else if(unCharaID < 4400){
            // Example: ID 4250 gets the 4200–4399 pair and index 21, which is 4250 / 200 rounded
            // down.
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_4200_4399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_4200_4399;
            nIconAccessNum = 21;
        }
        else if(unCharaID < 4600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_4400_4599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_4400_4599;
            nIconAccessNum = 22;
        }
        else if(unCharaID < 4800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_4600_4799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_4600_4799;
            nIconAccessNum = 23;
        }
        else if(unCharaID < 5000){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_4800_4999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_4800_4999;
            nIconAccessNum = 24;
        }
        else if(unCharaID < 5200){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_5000_5199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_5000_5199;
            nIconAccessNum = 25;
        }
        else if(unCharaID < 5400){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_5200_5399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_5200_5399;
            nIconAccessNum = 26;
        }
        else if(unCharaID < 5600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_5400_5599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_5400_5599;
            nIconAccessNum = 27;
        }
        else if(unCharaID < 5800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_5600_5799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_5600_5799;
            nIconAccessNum = 28;
        }
        else if(unCharaID < 6000){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_5800_5999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_5800_5999;
            nIconAccessNum = 29;
        }
        else if(unCharaID < 6200){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_6000_6199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_6000_6199;
            nIconAccessNum = 30;
        }
        else if(unCharaID < 6400){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_6200_6399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_6200_6399;
            nIconAccessNum = 31;
        }
        else if(unCharaID < 6600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_6400_6599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_6400_6599;
            nIconAccessNum = 32;
        }
        else if(unCharaID < 6800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_6600_6799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_6600_6799;
            nIconAccessNum = 33;
        }
        else if(unCharaID < 7000){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_6800_6999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_6800_6999;
            nIconAccessNum = 34;
        }
        else if(unCharaID < 7200){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_7000_7199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_7000_7199;
            nIconAccessNum = 35;
        }
        else if(unCharaID < 7400){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_7200_7399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_7200_7399;
            nIconAccessNum = 36;
        }
        else if(unCharaID < 7600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_7400_7599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_7400_7599;
            nIconAccessNum = 37;
        }
        else if(unCharaID < 7800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_7600_7799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_7600_7799;
            nIconAccessNum = 38;
        }
        else if(unCharaID < 8000){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_7800_7999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_7800_7999;
            nIconAccessNum = 39;
        }
        else if(unCharaID < 8200){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_8000_8199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_8000_8199;
            nIconAccessNum = 40;
        }
        else if(unCharaID < 8400){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_8200_8399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_8200_8399;
            nIconAccessNum = 41;
        }
        else if(unCharaID < 8600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_8400_8599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_8400_8599;
            nIconAccessNum = 42;
        }
        else if(unCharaID < 8800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_8600_8799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_8600_8799;
            nIconAccessNum = 43;
        }
        else if(unCharaID < 9000){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_8800_8999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_8800_8999;
            nIconAccessNum = 44;
        }
        else if(unCharaID < 9200){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_9000_9199_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_9000_9199;
            nIconAccessNum = 45;
        }
        else if(unCharaID < 9400){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_9200_9399_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_9200_9399;
            nIconAccessNum = 46;
        }
        else if(unCharaID < 9600){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_9400_9599_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_9400_9599;
            nIconAccessNum = 47;
        }
        else if(unCharaID < 9800){
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_9600_9799_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_9600_9799;
            nIconAccessNum = 48;
        }
        else{
            // Every ID of 9800 or more, including IDs above 9999, lands here with index 49, so
            // every ID selects some atlas.
            eResourceType = (bAlpha) ? RESIDENT_RESOURCE.UNIT_ICON_9800_9999_ALPHA : RESIDENT_RESOURCE.UNIT_ICON_9800_9999;
            nIconAccessNum = 49;
        }

        // 取得
        UIAtlas rResourceAtlas = ResidentResourceManager.GetResourceAtlas(eResourceType);
        // When the manager has no atlas for this block, null is returned and rnIconAccessNum keeps
        // whatever value the caller gave it.
        if (rResourceAtlas == null) {
            return null;
        }

        // Written only on success; the overload without the ref parameter starts it at 0.
        rnIconAccessNum = nIconAccessNum;
        return rResourceAtlas;
    }

    //=========================================================
    // スプライト名生成(キャラ)
    //=========================================================
    public static string GetCharaIconSpriteName(uint unCharaID)
    {
        // Pads to at least three digits: 7 gives chara_icon_007, 42 gives chara_icon_042, and 150
        // and 1234 are appended unchanged.
        string strSpriteName = "chara_icon_";
        if (unCharaID < 100)
        {
            strSpriteName += "0";
        }
        if (unCharaID < 10)
        {
            strSpriteName += "0";
        }
        strSpriteName += unCharaID;
        return strSpriteName;
    }


    //=========================================================
    // 初期設定(詳しくはResidentResourceManager参照)
    //=========================================================
    public static int SetupCharaIcon(ref GameObject rcGameObject, MasterDataParamChara cCharaMaster, bool bAlpha)
    {
        if (cCharaMaster == null)
        {
            // Returns 0 without touching anything when the master data is missing, and the same
            // happens when the target object is missing.
            return 0;
        }
        if (rcGameObject == null)
        {
            return 0;
        }

        //----------------------
        // Atlas
        //----------------------
        int nIconAccessNum = 0;
        // Atlas and sprite name both come from fix_id, so the atlas block and the sprite always
        // refer to the same ID.
        UIAtlas rResourceAtlas = GetCharaIconAtlas(cCharaMaster.fix_id, bAlpha, ref nIconAccessNum);
        if (rResourceAtlas == null)
        {
            // A missing atlas is only logged, and the sprite step is still attempted with the null
            // atlas; the return value depends on that step.
            Debug.LogError("Atlas None! -  , charaName:" + cCharaMaster.name);
        }

        //----------------------
        // Sprite
        //----------------------
        string strSprite = GetCharaIconSpriteName(cCharaMaster.fix_id);
        bool bResult = UnityUtil.SetUIAtlasSprite(rcGameObject, rResourceAtlas, strSprite);
        if (bResult == false)
        {
            Debug.LogError("Atlas Inside None! - " + strSprite);
            // 0 is also the success value for IDs below 200, so a 0 alone does not show which of
            // the two happened.
            return 0;
        }

        // On success this is the block index from GetCharaIconAtlas, 0 to 49.
        return nIconAccessNum;	// 成功
    }
}
