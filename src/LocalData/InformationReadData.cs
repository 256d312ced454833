using System;
using Utility;

namespace LocalData
{
	/// <summary>
	/// お知らせを読んだかの判定を行うクラス
	/// </summary>
	public class InformationReadData
	{

	    private InfoSave.Read readData_;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public InformationReadData()
		{
			// 読み込み
			var str = Reader.ReadText( LoadFilePath.InfoReadDataFilePath );
			// Unreadable or malformed saved data starts an empty list instead of throwing.
			try
			{
				readData_	= InfoSave.Read.Parse( str );
			}
			catch( Exception ) 
			{
				readData_ = new InfoSave.Read();
			}
		}

		
	    /// <summary>
	    /// 書き込む
	    /// </summary>
	    /// <returns></returns>
	    public bool Save()
	    {
			// JSONに変換
			var json = readData_.ToJsonObject();
			// 書き込み
			return Writer.Create( LoadFilePath.InfoReadDataFilePath, json.ToString() );
	    }


		/// <summary>
		/// 読んだか判定の追加
		/// </summary>
		/// <param name="id">Identifier.　お知らせ管理ID</param>
		public void Add(int id)
		{
			// Skipped so the list holds no duplicate ids.
			if (IsRead (id)) {
				return;
			}

			// 追加
			readData_.AddIdList_ (id);
		}

		/// <summary>
		/// 指定のお知らせを読んだかを判定する
		/// </summary>
		/// <returns><c>true</c>, if read was ised, <c>false</c> otherwise.</returns>
		/// <param name="id">Identifier.　お知らせ管理ID</param>
		public bool IsRead(int id)
		{
			var foundIndex = readData_.GetIdList_ ().FindIndex(
				(readID) =>
				{
					return id == readID;
				}
			);

			// 見つかったか
			return foundIndex != -1;
		}

	}
}
