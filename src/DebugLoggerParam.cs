/*
 * Holds one log entry: when it was written and its message.
 */
using System;

public class DebugLoggerParam {
    public DateTime cLogInputTime;                          // ログ書き込み時間
    public string strLogMessage;                            // ログに書き込むメッセージ
};
