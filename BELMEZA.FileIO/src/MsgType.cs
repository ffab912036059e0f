/*
 * Log message kinds, numbered by position: message 0, error 1, elog 2.
 */
namespace LORDELIX.FC.Menu
{
    /// <summary>
    /// 訊息類型；寫入日誌時記為其整數值
    /// </summary>
    public enum MsgType
    {
        message,
        error,
        elog
    }
}
