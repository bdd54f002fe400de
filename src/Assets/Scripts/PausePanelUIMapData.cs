using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// Pause map icon: shows the item's sprite where the pause map camera sees the item.
    /// </summary>
    public class PausePanelUIMapData : MonoBehaviour
    {
        [SerializeField]
        private Image image;

        private Camera mapCamera;
        private Transform itemTransform;
        private RectTransform parentCanvas;
        private RectTransform rectTransform;
        private bool isInited;

        private void Awake()
        {
            rectTransform = (RectTransform)transform;
        }

        private void Update()
        {
            if (!isInited)
            {
                return;
            }

            CalculatePosition();
        }

        /// <summary>
        /// Viewport 0..1 is mapped onto the parent's size, centred on anchoredPosition 0,0.
        /// </summary>
        private void CalculatePosition()
        {
            var relativePoint = mapCamera.WorldToViewportPoint(itemTransform.position);
            rectTransform.anchoredPosition = new Vector2(relativePoint.x * parentCanvas.sizeDelta.x, relativePoint.y * parentCanvas.sizeDelta.y);
            rectTransform.anchoredPosition -= parentCanvas.sizeDelta / 2f;
        }

        /// <summary>
        /// The icon must already be parented: the parent's size is read here.
        /// </summary>
        public void SetPausePanelUiItem(Transform itemTransform, Sprite iconSprite, Camera mapCamera)
        {
            this.itemTransform = itemTransform;
            this.mapCamera = mapCamera;
            image.sprite = iconSprite;
            parentCanvas = transform.parent.GetComponent<RectTransform>();
            isInited = true;
            CalculatePosition();
        }
    }
}
