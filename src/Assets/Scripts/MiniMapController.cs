/*
 * Drives the minimap camera and keeps one UI icon for each map item in the current level.
 * OnLevelStart collects every MiniMapData under the current level object, activates it, and spawns
 * an icon parented to the minimap container. Each data item keeps a link to its icon, and the
 * controller tracks both lists. Pickups call RemoveMapDataItem to drop one pair, and OnLevelEnd
 * destroys all icons and empties both lists. The pause map reads MapItemsList directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public class MiniMapController : MonoBehaviour
    {
        [SerializeField]
        private Shader overdrawShader;
        [SerializeField]
        private UIMinimapData itemPrefab;

        private ReferenceController referenceController;
        private List<UIMinimapData> uiItemsOnLevel = new List<UIMinimapData>();

        public Camera MiniMapCamera { get; private set; }
        public List<MiniMapData> MapItemsList { get; private set; }

        private void Awake()
        {
            MiniMapCamera = GetComponent<Camera>();
            referenceController = ReferenceController.Instance;
        }

        private void Start()
        {
            // The minimap camera draws scene objects with the overdraw shader in place of their
            // own shaders.
            MiniMapCamera.SetReplacementShader(overdrawShader, null);
        }

        public void OnLevelStart()
        {
            // MapItemsList is null only before the first level starts. Later, the previous level's
            // icons are destroyed first so that icons do not pile up across restarts.
            if(MapItemsList != null)
            {
                OnLevelEnd();
            }

            // Passing true also finds inactive children, so items hidden by an earlier pickup are
            // found again and reactivated below.
            MapItemsList = referenceController.CTR_Level.Levels[referenceController.CTR_Level.CurrentLevel.LevelIndex].GetComponentsInChildren<MiniMapData>(true).ToList();
            foreach(MiniMapData itemData in MapItemsList)
            {
                // initialize map data items
                itemData.gameObject.SetActive(true);

                // instantiate UI items
                var uiItem = Instantiate(itemPrefab, transform.position, Quaternion.identity);
                // The icon must be parented before SetMiniMapData, because that call reads its
                // parent's RectTransform as the canvas size.
                uiItem.transform.SetParent(referenceController.MiniMapItemsContainer);
                uiItem.SetMiniMapData(itemData.CurrentTransform, itemData.MiniMapItemSprite);

                // control UI items
                uiItemsOnLevel.Add(uiItem);
                // set map data map item for control on take action
                itemData.UIMinimapData = uiItem;
            }
        }

        public void OnLevelEnd()
        {
            // clear all items on the scene
            for (int i = 0; i < uiItemsOnLevel.Count; i++)
            {
                Destroy(uiItemsOnLevel[i].gameObject);
            }
            uiItemsOnLevel.Clear();
            MapItemsList.Clear();
        }

        public void RemoveMapDataItem(MiniMapData itemToRemove)
        {
            // List.Remove returns false rather than throwing when the entry is absent, so removing
            // an item twice leaves the lists unchanged.
            uiItemsOnLevel.Remove(itemToRemove.UIMinimapData);
            MapItemsList.Remove(itemToRemove);
            if (itemToRemove.UIMinimapData != null)
            {
                Destroy(itemToRemove.UIMinimapData.gameObject);
            }
        }
    }
}
