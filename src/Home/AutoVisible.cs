/*
 * Hides a list of objects when this object's position leaves the view of a camera found by tag,
 * and shows them again when it returns. Viewport coordinates run from 0 to 1 across the view, and
 * the margin widens that box. With margin 0.1, the objects stay active only while x and y are both
 * strictly between -0.1 and 1.1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Home
{
    /// <summary>
    ///  指定されたカメラの範囲内よりはずれた場合、指定したオブジェクトを非アクティブ化
    /// </summary>
    public class AutoVisible : MonoBehaviour
    {
        [SerializeField]
        string cameraTag_;
        Camera camera_;

        [SerializeField]
        List<GameObject> objects = new List<GameObject>();

        [SerializeField]
        float margin = 0.1f;
        float negativeMargin;
        float positiveMargin;

        protected void Awake()
        {
            // Throws if no object has cameraTag_ or that object has no Camera.
            camera_ = GameObject.FindWithTag(cameraTag_).GetComponent<Camera>();
            negativeMargin = 0f - margin;
            positiveMargin = 1f + margin;
        }

        protected void LateUpdate()
        {
            // Runs in LateUpdate so it uses positions already moved during Update; the objects are
            // set every frame, not only when visibility changes.
            Vector3 viewPosition = camera_.WorldToViewportPoint(transform.position);

            if (viewPosition.x <= negativeMargin || viewPosition.x >= positiveMargin || viewPosition.y <= negativeMargin || viewPosition.y >= positiveMargin)
            {
                Visible(false);
            }
            else
            {
                Visible(true);
            }
        }

        void Visible(bool visible)
        {
            foreach (var obj in objects)
            {
                // If this object is in the list, deactivating it stops LateUpdate, so it would
                // never be shown again.
                obj.SetActive(visible);
            }
        }
    }
}
