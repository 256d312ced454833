/*
 * Shows one stage's state on the map by toggling child objects. Each toggle method activates one
 * state graphic and hides the rest, and Clear adds the cleared marker on top of the open graphic.
 * IconSet maps each Stage.Status to a toggle method, with StopClose and Stop sharing the stop
 * graphic. Separately, SetStageIcon swaps the open graphic's sprite and SetGrade lights up to
 * three grade marks.
 */
using UnityEngine;

namespace Home
{
    public class StageIcon : MonoBehaviour
    {
        [SerializeField] public GameObject open_ = null;
        [SerializeField] public GameObject close_ = null;
        [SerializeField] public GameObject hideLock_ = null;

        [SerializeField] private GameObject lock_ = null;
        [SerializeField] private GameObject unlock_ = null;
        [SerializeField] private GameObject stop_ = null;
        [SerializeField] private GameObject cleard_ = null;

        /// <summary>
        /// Grade marks fill cumulatively, so grade 2 lights marks one and two. Any value outside 1
        /// to 3, including 0 and negatives, hides all three.
        /// </summary>
        [System.Serializable]
        public struct GradeIcon
        {
            public GameObject grade1_;
            public GameObject grade2_;
            public GameObject grade3_;

            public void SetGrade(int grade)
            {
                if (grade == 1)
                {
                    grade1_.SetActive(true);
                    grade2_.SetActive(false);
                    grade3_.SetActive(false);
                }
                else if (grade == 2)
                {
                    grade1_.SetActive(true);
                    grade2_.SetActive(true);
                    grade3_.SetActive(false);
                }
                else if (grade == 3)
                {
                    grade1_.SetActive(true);
                    grade2_.SetActive(true);
                    grade3_.SetActive(true);
                }
                else
                {
                    grade1_.SetActive(false);
                    grade2_.SetActive(false);
                    grade3_.SetActive(false);
                }
            }
        }

        [SerializeField] private GradeIcon gradeIcon_;

        /// <summary>
        /// Exposed so Stage can move the cleared marker under a shared parent; the toggles here
        /// still switch it wherever it sits.
        /// </summary>
        public GameObject Cleard { get { return cleard_; } }

        public void SetStageIcon(Sprite image)
        {
            // Needs an Image on the open graphic. The sprite is visible only in the Open and Clear
            // states, since only they activate that graphic.
            open_.GetComponent<UnityEngine.UI.Image>().sprite = image;
        }

        public void IconSet(Stage.Status status)
        {
            Debug.Log(status); 
            switch( status )
            {
                case Stage.Status.Open : OpenIconActive(); break;
                case Stage.Status.Clear: ClearIconActive(); break;
                case Stage.Status.Close: CloseIconActive(); break;
                case Stage.Status.HideLock: HideLockIconActive(); break;
                case Stage.Status.Lock: LockIconActive(); break;
                case Stage.Status.Unlock: UnlockIconActive(); break;
                case Stage.Status.StopClose:
                case Stage.Status.Stop: StopIconActive(); break;
                default: break;
            }
        }

        // OPEN
        public void OpenIconActive()
        {
            open_.SetActive(true);
            close_.SetActive(false);
            hideLock_.SetActive(false);
            lock_.SetActive(false);
            unlock_.SetActive(false);
            stop_.SetActive(false);
            cleard_.SetActive(false);
        }

        // CLEAR
        public void ClearIconActive()
        {
            open_.SetActive(true);
            close_.SetActive(false);
            hideLock_.SetActive(false);
            lock_.SetActive(false);
            unlock_.SetActive(false);
            stop_.SetActive(false);
            cleard_.SetActive(true);
        }

        // CLOSE
        public void CloseIconActive()
        {
            open_.SetActive(false);
            close_.SetActive(true);
            hideLock_.SetActive(false);
            lock_.SetActive(false);
            unlock_.SetActive(false);
            stop_.SetActive(false);
            cleard_.SetActive(false);
        }

        // HIDELOCK 
        public void HideLockIconActive()
        {
            open_.SetActive(false);
            close_.SetActive(false);
            hideLock_.SetActive(true);
            lock_.SetActive(false);
            unlock_.SetActive(false);
            stop_.SetActive(false);
            cleard_.SetActive(false);
        }

        // LOCK
        public void LockIconActive()
        {
            open_.SetActive(false);
            close_.SetActive(false);
            hideLock_.SetActive(false);
            lock_.SetActive(true);
            unlock_.SetActive(false);
            stop_.SetActive(false);
            cleard_.SetActive(false);
        }

        // UNLOCK 
        public void UnlockIconActive()
        {
            open_.SetActive(false);
            close_.SetActive(false);
            hideLock_.SetActive(false);
            lock_.SetActive(false);
            unlock_.SetActive(true);
            stop_.SetActive(false);
            cleard_.SetActive(false);
        }

        // STOP 
        public void StopIconActive()
        {
            open_.SetActive(false);
            close_.SetActive(false);
            hideLock_.SetActive(false);
            lock_.SetActive(false);
            unlock_.SetActive(false);
            stop_.SetActive(true);
            cleard_.SetActive(false);
        }

        public void SetGrade(int grade)
        {
            gradeIcon_.SetGrade(grade);
        }
    }
}
