/// <summary>
/// Static download locations, which start empty and can be changed at run time, plus loading
/// descriptors. Each LoadingRes names one config file, says where and how to read it, and carries a
/// configType and configFun in the form ConfigManager.SetConfig takes.
/// </summary>
public class DefLoading
{
    /// <summary>
    /// 配置表的下载目录 (登录服务器的 xml0)
    /// </summary>
    public static string WEB_XML_ADDRESS = string.Empty;
    /// <summary>
    /// 资源包的下载目录
    /// </summary>
    public static string WEB_RES_ADDRESS = string.Empty;
    public static int WEB_RES_VERSION;

    public enum LoadingType
    {
        WEB, LOCAL
    }

    public enum ReadType
    {
        XML, TEXT
    }

    /// <summary>
    /// 一个要加载的配置文件
    /// </summary>
    public class LoadingRes
    {
        public string address;
        public string fileName;
        public LoadingType loadingType;
        public ReadType readType;
        public int configType;
        public string configFun;
    }
}
