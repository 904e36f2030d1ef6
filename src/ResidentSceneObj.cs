using UnityEngine;


//----------------------------------------
// 常駐オブジェクト
//----------------------------------------
public class ResidentSceneObj : Singleton<ResidentSceneObj>
{
}
