/*
 * Builds the notice list. Setup instantiates one row for each notice in ConnectionData whose
 * IsShow holds, parents the row under contents_ and updates the badge, and Close destroys all
 * rows. Each row sets IsShowView while its web view is open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Home
{
	public class InformationListController : MonoBehaviour
	{
        #region property
		public bool IsShowView {
            get {
                return showView_;
            }
            set {
                showView_ = value;
            }
        }
        #endregion

        [SerializeField]
        private Transform contents_ = null;

        [SerializeField]
        private GameObject informationContent_ = null;
        
        [SerializeField]
        private Text badgeText_= null;
        
        private bool showView_;

		public void Setup()
		{
			int count = 0;
			foreach(var information in ConnectionData.Instance.InfoList)
			{
				if(!information.IsShow()) {
					continue;
				}
				GameObject instObj = Instantiate(informationContent_);
				InformationContent content = instObj.GetComponent<InformationContent>();
				content.Setup(information, this);
				instObj.transform.SetParent(contents_, false);
				count++;
			}
			// The badge counts the rows listed, not the items skipped as not shown.
			badgeText_.text = count.ToString();
		}

        /// <summary>
        /// Destroy is deferred to the end of the frame, so enumerating the children while
        /// destroying them still visits each one.
        /// </summary>
        public void Close() {
            foreach(Transform t in contents_) {
                Destroy(t.gameObject);
            }
        }
    }
}
