/*
 * Forwards countdown numbers to the InGameMain on the object passed to SetGameMain, dropping them
 * until one is found.
 */
namespace beans
{
	using UnityEngine;
	using UnityEngine.UI;

	public class InGameCountDown : MonoBehaviour {

		private GameObject objGM;
		private InGameMain gm;


		public void SetGameMain( GameObject o )
		{
			objGM = o;
			gm = objGM.GetComponent<InGameMain>();
		}

		public void CountDownCall( int num )
		{
			if( gm ){
				gm.CountDown( num );
			}
		}

	}
}
