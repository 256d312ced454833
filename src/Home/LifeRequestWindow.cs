/*
 * A window that hosts a life-request selector, created from a prefab under the tween transform in
 * Awake. Each show sets up the selector in Request mode with Close as its completion, and closing
 * clears requestTarget and closes the selector.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Home
{
    public class LifeRequestWindow : WindowBase
    {
        [SerializeField]
        private GameObject      lifeSelectorObject_;

        [SerializeField]
        private LifeSelector    lifeSelector_;

        List<long> requestTarget = new List<long>();

        protected void Awake() {
            // The prefab reference is replaced by its instance, which is parented under the
            // inherited tween transform so it is scaled together with the window.
            lifeSelectorObject_ = Instantiate( lifeSelectorObject_ );
            lifeSelectorObject_.transform.SetParent( transformTween_.transform, false );

            lifeSelector_ = lifeSelectorObject_.GetComponent<LifeSelector>();
        }

        protected override void ShowCalledTask()
        {
            lifeSelector_.Setup( Close, LifeSelector.MessageType.Request );
        }

        protected override void CloseCalledTask()
        {
            requestTarget.Clear();
            lifeSelector_.Close();
        }
    }
}
