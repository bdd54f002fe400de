/*
 * Keeps one minimap icon positioned over a world object. Until SetMiniMapData supplies the target,
 * sprite and parent canvas, Update does nothing. After that, each frame projects the target
 * through the minimap camera into viewport space and converts it to an anchored position within
 * the parent rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class UIMinimapData : MonoBehaviour
    {
        [SerializeField]
        private Image image;

        private Camera minimapCamera;
        private Transform itemTransform;
        private RectTransform parentCanvas;
        private RectTransform rectTransform;
        private bool isInited;

        private void Awake()
        {
            rectTransform = (RectTransform)transform;
            // The camera is read in Awake, so the minimap controller must have run its own Awake
            // before this icon is instantiated.
            minimapCamera = ReferenceController.Instance.CTR_MiniMap.MiniMapCamera;
        }

        private void Update()
        {
            if(!isInited)
            {
                return;
            }

            CalculatePosition();
        }

        private void CalculatePosition()
        {
            var relativePoint = minimapCamera.WorldToViewportPoint(itemTransform.position);
            // Viewport coordinates run from 0 to 1. They are scaled by the parent size and shifted
            // by half of it. For example, a viewport point (0.75, 0.5) in a 200×200 parent gives
            // (150, 100) − (100, 100) = (50, 0).
            rectTransform.anchoredPosition = new Vector2(relativePoint.x * parentCanvas.sizeDelta.x, relativePoint.y * parentCanvas.sizeDelta.y);
            rectTransform.anchoredPosition -= parentCanvas.sizeDelta / 2f;
        }

        public void SetMiniMapData(Transform itemTransform, Sprite iconSprite)
        {
            this.itemTransform = itemTransform;
            image.sprite = iconSprite;
            parentCanvas = transform.parent.GetComponent<RectTransform>();
            isInited = true;
        }
    }
}
