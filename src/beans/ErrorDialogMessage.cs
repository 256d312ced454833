/*
 * Maps API status codes to the header and body text shown in error dialogs. GetMessage looks the
 * code up in one static table that holds both NetAPI and IAPManager error codes. For a code not
 * listed, it builds a generic communication error that shows the number. ConnectError,
 * IllegalDeviceTime and NoGold are fixed texts that are not reached through GetMessage.
 */
using APICommon;
using Goods;
using UnityEngine;
using Utility;

namespace beans
{
    /// <summary>
    /// エラーダイアログ表示用メッセージ
    /// </summary>
    public class ErrorDialogMessage
    {
        /// <summary>
        /// header_ is the dialog title and message_ is the body text.
        /// </summary>
        public struct Message
        {
            public string header_;
            public string message_;

            public Message(string header, string message)
            {
                header_ = header;
                message_ = message;
            }
        }

        public const string NoGold = "ゴールド不足";

        // 通信エラー
        private const string APIError = "エラー（{0}）が発生しました。\n通信をキャンセルしました。";
        public static readonly Message ConnectError
            = new Message("通信エラー", "サーバとの接続に失敗しました。\nリトライします。");
        public static readonly Message IllegalDeviceTime
            = new Message("端末時間が不正", "端末の時間を正しく設定してください");

        /// <summary>
        /// エラーメッセージ辞書
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, Message> errorMessage
            = new System.Collections.Generic.Dictionary<int, Message>()
        {
            { (int)NetAPI.ERROR.USER_NOT_FOUND,             new Message("通信エラー","別の端末でログインしました。\nタイトル画面に戻ります。")},           // ユーザーが見つから無い（ユーザーコード）
            { (int)NetAPI.ERROR.MAINTENANCE,                new Message("メンテナンス中","現在メンテナンス中です。\nメンテナンス終了までおまちください。")}, // メンテナンス中
            { (int)NetAPI.ERROR.OVERLOAD_ITEM,              new Message("所持上限","アイテムの所持上限を超えるため\n受け取れませんでした。")},               // 所持可能なアイテム数を越えた
            { (int)NetAPI.ERROR.MAINTENANCE_391,            new Message("メンテナンス中","現在メンテナンス中です。\nメンテナンス終了までおまちください。")}, // メンテナンス中
            { (int)NetAPI.ERROR.UPDATE_VERSION_902,         new Message("バージョンアップ", "新しいバージョンがリリースされています\nストアからアップデートを行ってください。")}, // 902 アプリのバージョンが異なる（再度起動）
            { (int)NetAPI.ERROR.UPDATE_VERSION_901,         new Message("バージョンアップ", "新しいバージョンがリリースされています\nストアからアップデートを行ってください。")}, // 901 アプリのバージョンが異なる（アプリをアップデートしてください）

            // IAP_ERROR
            { (int)IAPManager.IAP_ERROR.LACK_BALANCE,                   new Message("", "111 残高が不足")}, 
            { (int)IAPManager.IAP_ERROR.ILLEGAL_PURCHASE,                   new Message("年齢制限", "年齢による課金制限額を超えています。\n\n当月購入額　○,○○\n購入額の上限について\n16歳未満　1ヶ月　5000円まで\n16歳～19歳　1ヶ月　30000円まで\n20歳以上　制限なし\n\n今月はこれ以上ジェムを購入できません。\n来月までお待ちください。")}, 
        };

        /// <summary>
        /// ステータスコードからエラーメッセージを取得する
        /// </summary>
        public static Message GetMessage(APICommon.Status status)
        {
            var code = status.GetCode_();
            // NetAPI and IAP codes share one int-keyed table, so their values must not collide, or
            // the static initializer throws on the duplicate key.
            if (errorMessage.ContainsKey(code))
            {
                return errorMessage[code];
            }
            else
            {
                // The format inserts the code into APIError. For example, an unlisted code 500
                // yields a body reading "エラー（500）が発生しました。" followed by the cancellation line.
                return new Message("通信エラー", string.Format(APIError, code));
            }
        }
    }
}
