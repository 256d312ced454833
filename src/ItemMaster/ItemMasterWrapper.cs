/*
 * Copies one master item record into read-only properties. Visible is true for any nonzero display
 * value. Image loads the sprite from Resources by the item's path on every access and keeps no
 * cached copy, so repeated reads repeat the load.
 */
using UnityEngine;

namespace ItemMaster
{
	public class ItemMasterWrapper
	{
		private int id_;
		private string name_;
		private int gold_;
		private string ditail_;
		private int itemSaleCount_;
		private int visible_;

		public ItemMasterWrapper(Response.Item itemMaster)
		{
			id_ = itemMaster.GetId_();
			name_ = itemMaster.GetName_();
			gold_ = itemMaster.GetGold_();
			ditail_ = itemMaster.GetDesc_();
			itemSaleCount_ = itemMaster.GetCount_();
			visible_ = itemMaster.GetDisp_();
		}

		public int ID {
			get {
				return id_;
			}
		}
		public string Name {
			get {
				return name_;
			}
		}
		public int Gold {
			get {
				return gold_;
			}
		}
		public string Ditail {
			get {
				return ditail_;
			}
		}
		public int ItemSaleCount { 
			get {
				return itemSaleCount_;
			}
		}
		public bool Visible { 
			get {
				return visible_ != 0;
			}
		}
		public Sprite Image {
			get {
				return Resources.Load<Sprite>(LoadFilePath.ItemImagePath(id_));
			}
		}
	}
}
