namespace LuaFramework
{
    /// <summary>
    /// The loading screen's message names, as NotiConst holds them.
    /// </summary>
    public class ConstEvent
    {
        public const string UpdateMessage = NotiConst.UPDATE_MESSAGE;
        public const string UpdateExtract = NotiConst.UPDATE_EXTRACT;
        public const string UpdateDownload = NotiConst.UPDATE_DOWNLOAD;
        public const string UpdateShow = NotiConst.UPDATE_SHOW;
        public const string UpdateLoadPercent = NotiConst.UPDATE_LOAD_PERCENT;
    }
}
