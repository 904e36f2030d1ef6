/// <summary>
/// MainMenuUtil.ChkPrmLimit の結果：所持上限を超える項目
/// </summary>
public enum PRM_LIMIT_ERROR_TYPE
{
	PRM_LIMIT_CHECK_OK = 0,
	PRM_LIMIT_ERR_NONE = PRM_LIMIT_CHECK_OK,	// 超えない
	PRM_LIMIT_ERR_COIN,
	PRM_LIMIT_ERR_TICKET,
	PRM_LIMIT_ERR_FP,
	PRM_LIMIT_ERR_TIP,
	PRM_LIMIT_ERR_OTHER,						// 二つ以上超える
}
