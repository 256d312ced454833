using UnityEngine;
using System;

//ライフ情報
public struct LifeData {
	public int lifeRecoveryInterval_;		//回復するまでの間隔
	public int currentLife_;				//現在のライフ
	public int totalInterval_;			//回復するまでの時間
	public string lifeRecocertyIntervalText_;
	public string totalIntervalText_;

	/// <summary>
	/// A default LifeData, such as LifeCalculate's cache before any calculation, has 0 lives and
	/// null texts.
	/// </summary>
	public LifeData(int nowLifeNums, long totalInterval = 0, long lifeRecoveryInterval =0) {
		currentLife_ = nowLifeNums;
		lifeRecoveryInterval_ = (int)lifeRecoveryInterval;
		totalInterval_ = (int)totalInterval;

		// A total of 0 means full life, and both texts become "MAX" whatever the next-life
		// interval is.
		if(totalInterval == 0) {
			lifeRecocertyIntervalText_ = "MAX";
			totalIntervalText_ = "MAX";
		} else {
			//回復までの秒数
			int sec;
			int minute = Math.DivRem(lifeRecoveryInterval_, 60, out sec);
			// Seconds are shown with two digits: 125 s gives "2:05".
			lifeRecocertyIntervalText_ = string.Format("{0}:{1:00}", minute, sec);

			//回復までの時間の秒数
			sec = 0;
			// The total is split into days, hours and minutes, dropping seconds: 4000 s gives 66
			// min 40 s, which becomes 1 hour 6 min.
			minute = Math.DivRem(totalInterval_, 60, out sec);
			int hour = Math.DivRem(minute, 60, out minute);
			int day = Math.DivRem(hour, 24, out hour);

			// The largest nonzero unit picks the format, so 4000 s shows "1時間6分" and 90000 s shows
			// "1日1時間0分".
			if(day > 0) {
				totalIntervalText_ = string.Format("{0}日{1}時間{2}分", day, hour, minute);
			} else if(hour > 0) {
				totalIntervalText_ = string.Format("{0}時間{1}分", hour, minute);
			} else {
				totalIntervalText_ = string.Format("{0}分", minute);
			}
		}
	}
}
