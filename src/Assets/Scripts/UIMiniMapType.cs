/*
 * Lists the marker kinds that can appear on the mini map.
 */
namespace Assets.Scripts
{
    public enum UIMiniMapType
    {
        Flag = 0,
        Armor = 1,
        Heal = 2,
        Bullet = 3,
        Point = 4
    }
}
