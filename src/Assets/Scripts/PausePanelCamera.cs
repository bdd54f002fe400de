/*
 * Shows a top-down pause map while this camera object is enabled. Awake runs before the first
 * OnEnable, so the camera and its overdraw shader are ready before ShowMap. Enabling hides the
 * capture timer panel, centres the camera over the player clamped to the level boundary at a fixed
 * height, opens the pause panel and spawns one icon for each current minimap item. Disabling
 * restores the timer panel only if its timer is running, closes the pause panel and destroys the
 * icons.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class PausePanelCamera : MonoBehaviour
    {
        [SerializeField]
        private Shader overdrawShader;
        [SerializeField]
        private float cameraHeight = 15;
        [SerializeField]
        private PausePanelUIMapData pausePanelUIMapDataPrefab;
        [SerializeField]
        private Transform uiMapTransform;

        private List<PausePanelUIMapData> uiItemsContainer = new List<PausePanelUIMapData>();
        private List<MiniMapData> mapItemsList = new List<MiniMapData>();

        private LevelBoundary levelBoundary;
        private Camera pauseMapCamera;

        private void OnEnable()
        {
            // This is the same list object the minimap controller holds, so items already removed
            // by pickups are not shown here.
            mapItemsList = ReferenceController.Instance.CTR_MiniMap.MapItemsList;
            ReferenceController.Instance.Panel_PointCapture.gameObject.SetActive(false);
            ShowMap();
        }

        private void OnDisable()
        {
            // The capture panel comes back only when a capture countdown is still running, because
            // it was hidden unconditionally on enable.
            ReferenceController.Instance.Panel_PointCapture.gameObject.SetActive(ReferenceController.Instance.Panel_PointCapture.IsTimerEnabled);
            ReferenceController.Instance.Panel_Pause.gameObject.SetActive(false);
            ClearItems();
        }

        private void Awake()
        {
            pauseMapCamera = GetComponent<Camera>();
            pauseMapCamera.SetReplacementShader(overdrawShader, null);
        }

        private void ShowMap()
        {
            levelBoundary = ReferenceController.Instance.CTR_Level.CurrentLevel.LevelBoundary;
            transform.position = ReferenceController.Instance.CTR_Player.transform.position;
            CheckCameraBorders();
            ReferenceController.Instance.Panel_Pause.gameObject.SetActive(true);
            InitUiItems();
        }

        private void CheckCameraBorders()
        {
            // Each horizontal axis is clamped to the level boundary and the height is forced to
            // cameraHeight. For example, a player at x = 120 with MaxXBorder 100 puts the camera
            // at x = 100.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, levelBoundary.MinXBorder, levelBoundary.MaxXBorder), cameraHeight, Mathf.Clamp(transform.position.z, levelBoundary.MinZBorder, levelBoundary.MaxZBorder));
        }

        private void ClearItems()
        {
            for (int i = 0; i < uiItemsContainer.Count; i++)
            {
                // Icons are destroyed and the list is cleared on each disable, so the next enable
                // starts with no leftovers from earlier pauses.
                Destroy(uiItemsContainer[i].gameObject);
            }
            uiItemsContainer.Clear();
        }

        private void InitUiItems()
        {
            foreach (MiniMapData itemData in mapItemsList)
            {
                var uiItem = Instantiate(pausePanelUIMapDataPrefab, transform.position, Quaternion.identity);
                uiItem.transform.SetParent(uiMapTransform);
                // The pause camera is passed to each icon, so icons are placed against this camera
                // rather than the minimap camera.
                uiItem.SetPausePanelUiItem(itemData.CurrentTransform, itemData.MiniMapItemSprite, pauseMapCamera);
                uiItemsContainer.Add(uiItem);
            }
        }
    }
}
