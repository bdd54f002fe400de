/*
 * Lists the five player weapon classes, numbered from one upward.
 */
namespace Assets.Scripts.Controllers
{
    public enum PlayerWeaponType
    {
        Sniper = 1,
        Assault = 2,
        SubMachinegun = 3,
        Machinegun = 4,
        Pistol = 5,
    }
}
