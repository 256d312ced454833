using UnityEngine;
using System;

public class LifeCalculate {
	private APICommon.Life life_;
	private LifeData cacheLifeData_ = new LifeData();

	public LifeCalculate() {
	}
	public void Initialize(APICommon.Life life) {
		life_ = life;
	}

	public LifeData CalculateLife(long serverTime, float receveResponseElaspedTime) {
		// Before any life data, or after Initialize(null), this returns the last computed value,
		// or a default with no text.
		if(life_ == null) {
			//情報がないときはキャッシュを返す
			return cacheLifeData_;
		}
		if(life_.GetRecoveryTime_() == 0 || serverTime >= life_.GetRecoveryTime_()) {
			//回復時間が0のものは最大値を返す。
			return new LifeData(life_.GetMax_(), 0);
		}

		long recoveryTime = life_.GetRecoveryTime_();
		//回復にかかる時間を計算
		long totalRecoveryElaspedTime = (long)(recoveryTime - serverTime - receveResponseElaspedTime);

		//計算しても0未満であれば最大値を返す
		if(totalRecoveryElaspedTime < 0) {
			return new LifeData(life_.GetMax_(), 0);
		}

		long remainder = 0;
		// Each whole interval still to wait is one missing life beyond the one now recovering:
		// with max 5, interval 1800 and 4000 s left, wholeIntervals is 2, giving 2 lives and 400 s
		// to the next.
		int wholeIntervals = (int)Math.DivRem(totalRecoveryElaspedTime, life_.GetInterval_(), out remainder);
		cacheLifeData_ = new LifeData(life_.GetMax_() - wholeIntervals - 1, totalRecoveryElaspedTime, remainder);

		return cacheLifeData_;
	}
}
