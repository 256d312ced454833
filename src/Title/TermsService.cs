/*
 * A terms-of-service window. The terms button opens the tagged web view and disables BackKey until
 * it closes. Confirm runs the callback set through ComfirmCallback, then closes, while cancel only
 * closes.
 */
using UnityEngine;
using System;

namespace Title
{
	public class TermsService : Home.WindowBase
	{
		[SerializeField]
		private Action comfirmCallback_;

		public Action ComfirmCallback
		{
			set
			{
				comfirmCallback_ = value;
			}
		}

		public void OnPushTermsService()
		{
			BackKey = false;
			GameObject webViewObj = GameObject.FindGameObjectWithTag("WebView");
			Utility.WebView webView = webViewObj.GetComponent<Utility.WebView> ();
			webView.Open("http://app.example/web/TermsService.html", "利用規約", () => {
				BackKey = true;
			});
		}

		public void OnPushComfirm()
		{
			comfirmCallback_ ();
			Close ();
		}

		public void OnPushCancel()
		{
			Close ();
		}
	}
}
