/*
 * Marks a level object that appears on the minimap and reacts when the player touches it. Triggers
 * from any collider not tagged as the player are ignored. Armor, heal and bullet supplies pass
 * SupplyAmount to the player, remove their minimap entry and hide themselves. A flag only removes
 * its minimap entry and stays active.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class MiniMapData : MonoBehaviour
    {
        public UIMiniMapType UIMiniMapType;
        public Sprite MiniMapItemSprite;
        public int SupplyAmount;

        public Transform CurrentTransform { get; private set; }
        public UIMinimapData UIMinimapData { get; set; }

        private ReferenceController referenceController;

        private void Awake()
        {
            referenceController = ReferenceController.Instance;
            CurrentTransform = transform;
        }

        private void OnTriggerEnter(Collider other)
        {
            // Any collider without the player tag is ignored, so enemies or props passing through
            // do not consume the item.
            if(other.tag != referenceController.Tag_Manager.tag_Player)
            {
                return;
            }

            switch(UIMiniMapType)
            {
                case UIMiniMapType.Armor:
                case UIMiniMapType.Heal:
                case UIMiniMapType.Bullet:
                    OnSupplyPick();
                    break;

                case UIMiniMapType.Flag:
                    OnFlagPick();
                    break;
            }
        }

        private void OnSupplyPick()
        {
            referenceController.CTR_Player.PickUpSupply(UIMiniMapType, SupplyAmount);
            referenceController.CTR_MiniMap.RemoveMapDataItem(this);
            // The object is deactivated rather than destroyed, so the next OnLevelStart can find
            // it with inactive children included and show it again.
            gameObject.SetActive(false);
        }

        private void OnFlagPick()
        {
            // Flags lose their minimap icon but remain active in the scene.
            referenceController.CTR_MiniMap.RemoveMapDataItem(this);
        }
    }
}
