/*
 * A lazily created singleton that owns the saved notice read-state. It loads that state once, on
 * the first access to Instance.
 */
using Utility;

namespace LocalData
{
    public class LocalData
    {
		private InformationReadData	infoRead_;

			
        /// <summary>
        /// The constructor is private, so Instance is the only way to create this object.
        /// </summary>
        private LocalData()
        {
			// お知らせ読んだの判定管理
			infoRead_ = new InformationReadData();
        }

		private static LocalData instance_ = null;

		public static LocalData Instance
		{
			get
			{
				if (instance_ == null)
				{
					instance_ = new LocalData();
				}
				return instance_;
			}
		}

		// インスタンスアクセス用プロパティ
		public InformationReadData InformationReadData 
		{
			get	
			{
				return infoRead_;
			}
		}
    }
}
