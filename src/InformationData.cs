/*
 * Holds one notice with its Unix start and end converted to DateTime. IsShow passes when the end
 * equals the local epoch, meaning an end of 0 with no limit, or when the local time lies strictly
 * between start and end.
 */
using System;

public class InformationData
{
	public int id_;
	public int categoryID_;
	public string message_;
	public string title_;
	public DateTime start_;
	public DateTime end_;

	public InformationData(int id, int categoryID, string message, string title, long unixStart, long unixEnd){
		id_ = id;
		categoryID_ = categoryID;
		message_ = message;
		title_ = title;
		start_ = Utility.UnixTime.FromUnixTime(unixStart);
		end_ = Utility.UnixTime.FromUnixTime(unixEnd);
	}
	//表示できるかどうか、表示開始と終了時間によって変化
	public bool IsShow(){
		if(IsTimeUnlimited()){
			return true;
		}
		return start_.CompareTo(DateTime.Now) < 0 && end_.CompareTo(DateTime.Now) > 0;
	}
	//お知らせの表示終了時間が0だったら、時間決めないことになる
	public bool IsTimeUnlimited(){
		if(end_.CompareTo(Utility.UnixTime.UNIX_EPOCH.ToLocalTime()) == 0){
			return true;
		}
		return false;
	}
}
