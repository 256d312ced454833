/*
 * Holds one received message, with its Unix send and expiry times converted to DateTime, and tells
 * whether it has not yet expired.
 */
using System;

public class MessageData
{
	public int id_;					// メッセージのID(更新用)
	public long from_;				// 送信者ID
	public string text_;            // 表示テキスト
    public int type_;				// タイプ(0.通常, 1.報酬)
	public int item_;				// アイテムID(タイプが報酬のみ)
    public DateTime time_;			// 送信時間
	public DateTime expire_;		// 有効期間

	public MessageData(int id, long from, string text, int type, int itemID, long timeUnix, long expireUnix)
	{
		id_ = id;
		from_ = from;
		text_ = text;
		type_ = type;
		item_ = itemID;
        time_ = Utility.UnixTime.FromUnixTime(timeUnix);
        expire_ = Utility.UnixTime.FromUnixTime(expireUnix);
    }

	/// <summary>
	/// 表示内か？
	/// </summary>
	public bool IsShow()
	{
		// This compares against local time, so a message whose expiry equals the current instant
		// still shows.
		return expire_.CompareTo(DateTime.Now) >= 0;
	}
}
