/// <summary>
/// シングルトンの生成数と開始数
/// SceneManager loads the next scene only while both counts are equal, that is once every
/// singleton alive has run its Start.
/// </summary>
public static class SingletonCounter
{
	//! @brief Startを終えたシングルトン数
	public static int SingletonStartCt = 0;
	//! @brief 生存中のシングルトン数
	public static int SingletonTotalCt = 0;
}
