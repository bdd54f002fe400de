/*
 * Runs the equipped weapon. WeaponSetup shows the model for the saved equipped id, resets a
 * WeaponData's ammo to its starting values, sets the aim sprite and ammo text, and passes the data
 * to the player controller. Shots call DecreaseBulletsAmount and pickups call PickUpAmmo, and
 * either can ask the UI controller to start a reload, which sets IsReloading. While that flag is
 * set, Update fills the reload slider and, once it is full, moves reserve rounds into the clip and
 * resets the reload state. The ammo methods read the stored WeaponData, so WeaponSetup must run
 * before them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class WeaponController : MonoBehaviour
    {
        [SerializeField] private Image playerUsualAim;
        [SerializeField] private Image playerSniperAim;

        [SerializeField] private Text bulletsAmountText;
        [SerializeField] private Slider reloadSlider;

        [SerializeField] private GameObject[] WeaponModels;

        private bool isReloading;

        private WeaponData currentWeaponData;

        private int weaponIndex;

        private float sliderLerpControl;

        private SoundName weaponSoundName;

        public bool IsReloading
        {
            get
            {
                return isReloading;
            }
            // Once a reload is running, every assignment is ignored, false included, so a reload
            // cannot be cancelled through this setter; SetDefaultReloadValues clears the backing
            // field directly.
            set
            {
                if (isReloading)
                    return;

                isReloading = value;
                reloadSlider.gameObject.SetActive(isReloading);
            }
        }

        public bool IsWeaponSelected { get; private set; }

        private void Update()
        {
            if (IsReloading)
                ReloadWeapon();
        }

        private void ReloadWeapon()
        {
            // A slider value of 0 marks the first frame of a reload, so the reload sound plays
            // once per reload. A weapon name not listed keeps the previously chosen sound.
            if (reloadSlider.value == 0f)
            {
                switch (currentWeaponData.WeaponName)
                {
                    case "Mac-10":
                        weaponSoundName = SoundName.Reload_Mac10;
                        break;
                    case "Ak-47":
                        weaponSoundName = SoundName.Reload_Assault;
                        break;
                    case "Fal":
                        weaponSoundName = SoundName.Reload_Assault;
                        break;

                }

                ReferenceController.Instance.CTR_Sound.PlaySound(ReferenceController.Instance.Effect_Flash.transform.position, weaponSoundName, 0.4f);
            }

            // Advances by the frame's share of ReloadTime, so the bar fills in ReloadTime seconds;
            // with ReloadTime 2 at 60 frames per second, each frame adds about 0.0083. Lerp clamps
            // the factor, so going past 1 still gives the max value.
            sliderLerpControl += Time.deltaTime / currentWeaponData.ReloadTime;
            reloadSlider.value = Mathf.Lerp(reloadSlider.minValue, reloadSlider.maxValue, sliderLerpControl);

            if (reloadSlider.value > 0.25f)
            {
                ReferenceController.Instance.Player_AnimationController.
                    EnableAnimation(PlayerAnimationType.ReloadEnd);
            }

            if (reloadSlider.value < 1f)
                return;

            // When the reserve covers the spent rounds, the clip is refilled: clip 30, used 20,
            // reserve 50 gives used 0 and reserve 30. Otherwise the whole reserve goes in: used
            // 20, reserve 5 gives used 15 and reserve 0.
            if (currentWeaponData.BulletsAmount >= currentWeaponData.UsedBulletsAtClip)
            {
                currentWeaponData.BulletsAmount -= currentWeaponData.UsedBulletsAtClip;
                currentWeaponData.UsedBulletsAtClip = 0;
            }
            else
            {
                if (currentWeaponData.BulletsAmount < currentWeaponData.BulletsClipAmount)
                {
                    currentWeaponData.UsedBulletsAtClip -= currentWeaponData.BulletsAmount;
                    currentWeaponData.BulletsAmount = 0;
                }
            }

            SetDefaultReloadValues();
            SetBulletsValues();
        }

        /// <summary>
        /// Ends a reload by writing the backing field directly, because the IsReloading setter
        /// would ignore false. It also clears the player's flag, hides the slider and zeroes its
        /// value and progress, so the next reload starts at 0 and plays its sound again.
        /// </summary>
        private void SetDefaultReloadValues()
        {
            isReloading = false;
            ReferenceController.Instance.CTR_Player.IsReloading = false;
            ReferenceController.Instance.Player_AnimationController.EnableAnimation(PlayerAnimationType.ReloadStart);

            reloadSlider.gameObject.SetActive(false);

            reloadSlider.value = 0f;
            sliderLerpControl = 0f;
        }

        private void SetBulletsValues()
        {
            // Shows rounds left in the clip over the reserve; clip 30 with 20 used and reserve 50
            // reads "10 / 50".
            bulletsAmountText.text =
                $"{currentWeaponData.BulletsClipAmount - currentWeaponData.UsedBulletsAtClip} / {currentWeaponData.BulletsAmount}";
        }

        private void SetWeaponAim()
        {
            playerUsualAim.sprite = currentWeaponData.WeaponAimSprite;
            playerSniperAim.sprite = currentWeaponData.WeaponAimSprite;
        }

        public void WeaponSetup(WeaponData selectedWeaponData)
        {
            for (int i = 0; i < WeaponModels.Length; i++)
            {
                WeaponModels[i].SetActive(i == 
                    ReferenceController.Instance.GameSave_ScriptableObject.Weapon_Equipped);

            }

            // The reference is kept, so the ammo counters below are written into the caller's
            // WeaponData and reset to its Initial values on every setup.
            currentWeaponData = selectedWeaponData;
            currentWeaponData.BulletsAmount = selectedWeaponData.InitialBulletsAmount;
            currentWeaponData.BulletsClipAmount = selectedWeaponData.InitialBulletsClipAmount;
            currentWeaponData.UsedBulletsAtClip = selectedWeaponData.InitialUsedBulletsAtClip;

            ReferenceController.Instance.CTR_Player.Player_SetWeapon(currentWeaponData);

            SetWeaponAim();
            SetBulletsValues();

            IsWeaponSelected = true;
        }

        public bool IsEnoughBullets()
        {
            return currentWeaponData.BulletsClipAmount - currentWeaponData.UsedBulletsAtClip > 0;
        }

        /// <summary>
        /// A reload needs at least one spent round and a non-empty reserve.
        /// </summary>
        public bool IsCanBeReloaded()
        {
            return (currentWeaponData.UsedBulletsAtClip != 0) && (currentWeaponData.BulletsAmount > 0);
        }

        /// <summary>
        /// Called once per shot. Firing the last round of the clip while reserve ammo is left
        /// requests a reload through the UI controller, which rechecks IsCanBeReloaded.
        /// </summary>
        public void DecreaseBulletsAmount()
        {
            currentWeaponData.UsedBulletsAtClip++;

            if ((currentWeaponData.BulletsClipAmount == currentWeaponData.UsedBulletsAtClip) &&
                (currentWeaponData.BulletsAmount > 0))
                ReferenceController.Instance.CTR_UI.Player_Reload();

            SetBulletsValues();
        }

        public void PickUpAmmo(int amount)
        {
            // The reserve is capped at MaxBulletsAmount: reserve 80, max 90 and a pickup of 30
            // give 90. If the clip is empty, a reload is then requested.
            if (currentWeaponData.BulletsAmount + amount > currentWeaponData.MaxBulletsAmount)
            {
                currentWeaponData.BulletsAmount = currentWeaponData.MaxBulletsAmount;
            }
            else
            {
                currentWeaponData.BulletsAmount += amount;
            }

            if (currentWeaponData.BulletsClipAmount == currentWeaponData.UsedBulletsAtClip)
                ReferenceController.Instance.CTR_UI.Player_Reload();

            SetBulletsValues();
        }
    }

    /// <summary>
    /// Per-weapon settings plus runtime ammo counters. WeaponSetup fills the hidden counters from
    /// the Initial fields, and GameSave's OnValidate overwrites name with WeaponName for the
    /// inspector.
    /// </summary>
    [Serializable]
    public class WeaponData
    {
        [HideInInspector] public string name;

        public PlayerWeaponType WeaponType;

        public Sprite WeaponAimSprite;
        public Sprite WeaponSprite;
        public Sprite WeaponPreviewSprite;

        public List<Vector2> WeaponDamageData;

        public int WeaponId;

        public bool IsUnlocked;

        public int WeaponUpgradeLevel;
        public List<int> WeaponUpgradeCost;

        [HideInInspector] public int BulletsClipAmount;
        [HideInInspector] public int UsedBulletsAtClip;
        [HideInInspector] public int BulletsAmount;
        public int InitialBulletsClipAmount;
        public int InitialUsedBulletsAtClip;
        public int InitialBulletsAmount;
        public int MaxBulletsAmount;

        public int WeaponUnlockCost;

        public float EnemyLockTime;
        public float EnemyLockSpeed;
        public float FireRate;
        public float ReloadTime;
        public float BlowBackForce;

        public string WeaponName;
    }
}
