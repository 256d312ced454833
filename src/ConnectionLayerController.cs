/*
 * Toggles the connection overlay's error dialog, input mask and connecting image. Showing a dialog
 * hides the connecting image. Pressing the button shows the image again, runs the callback and
 * then hides the dialog. The three-argument overload accepts a null callback; the retry and
 * four-argument overloads call it unchecked.
 */
using UnityEngine;

public class ConnectionLayerController : MonoBehaviour
{
	//エラーダイアログ
	[SerializeField]
	private GameObject errorDialog_;
	[SerializeField]
	private GameObject mask_;
	[SerializeField]
	private GameObject connectiongImage_;

	protected void Awake() {
		// The dialog starts hidden, so IsShowDialog is false until a Show method runs.
		errorDialog_.SetActive(false);
	}
	public void ShowErrorDialog(string header, string message, System.Action okCallback) {
		connectiongImage_.SetActive(false);

		Utility.Dialog dialog = errorDialog_.GetComponent<Utility.Dialog>();

		dialog.Setup(header, message, "OK", () => {
				connectiongImage_.SetActive(true);
				if (okCallback != null) {
					okCallback();
				}
				errorDialog_.SetActive(false);
			}
		);
		errorDialog_.SetActive(true);
	}
	public void ShowRetryErrorDialog(string header, string message, System.Action okCallback) {
		connectiongImage_.SetActive(false);
		ShowErrorDialog(header, message, "リトライ", () => {
			connectiongImage_.SetActive(true);
			okCallback();
		});
	}
	public void ShowErrorDialog(string header, string message, string buttonText, System.Action okCallback) {
		connectiongImage_.SetActive(false);

		Utility.Dialog dialog = errorDialog_.GetComponent<Utility.Dialog>();

		dialog.Setup(header, message, buttonText, () => {
				connectiongImage_.SetActive(true);
				okCallback();
				errorDialog_.SetActive(false);
			}
		);
		errorDialog_.SetActive(true);
	}
	//マスクのあるなしを指定する
	public void ShowMask(bool active = true) {
		mask_.SetActive(active);
	}
	public bool IsShowMask() {
		return mask_.activeSelf;
	}
	public bool IsShowDialog() {
		return errorDialog_.activeSelf;
	}
}
