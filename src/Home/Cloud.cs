/*
 * Scrolls the texture on every child mesh by moving the main texture offset diagonally over time.
 * Start clones the material and gives that one copy to all child renderers, so Update only needs
 * to write the offset once per frame.
 */
using UnityEngine;

namespace Home
{
    public class Cloud : MonoBehaviour
    {
        [SerializeField]
        private Material    material_;

        [SerializeField]
        private float   speed_ = 0.1f;

        /// <summary>
        /// 開始処理
        /// </summary>
        protected void Start()
        {
            // マテリアルの生成
            material_ = Instantiate(material_);

            MeshRenderer[] meshRendererList = GetComponentsInChildren<MeshRenderer>();
            foreach (var meshRenderer in meshRendererList) {
                meshRenderer.material = material_;
            }
        }

        /// <summary>
        /// 処理更新
        /// </summary>
        protected void Update()
        {
            // Mathf.Repeat wraps the value into [0, 1). For example, speed 0.1 at 12 seconds gives
            // 1.2, which wraps to 0.2, so the offset is (0.2, -0.2).
            float offset = Mathf.Repeat(Time.time * speed_, 1f);
            material_.SetTextureOffset("_MainTex", new Vector2(offset, -offset));
        }

    }

}
