#if UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS) || UNITY_WP8
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly,
    }
}
#endif
