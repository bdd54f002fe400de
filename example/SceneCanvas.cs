// The canvas of the scene: loading, menu (main menu, weapons, missions, shop, level result),
// in-game panel with the pause panel, the popup, and the UI prefabs. Positions are screen pixels.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene
{
    void BuildCanvas()
    {
        Canvas = Ui("Canvas", Root.transform, 0, 0, 1920, 1080).transform;
        Refs.Panel_Loading = Panel("Panel_Loading", Canvas, true);
        Label("Text_Loading", Refs.Panel_Loading.transform);
        Refs.Panel_Menu = Panel("Panel_Menu", Canvas, true);
        Refs.Panel_InGame = Panel("Panel_InGame", Canvas);
        BuildPopUp();
        BuildShop();
        BuildMainMenu();
        BuildWeaponSelection();
        BuildMissionSelection();
        BuildLevelResult();
        BuildInGame();
    }

    void BuildPopUp()
    {
        var popUp = Panel("PopUp", Canvas);
        Refs.Panel_PopUp = popUp.AddComponent<PopUp>();
        Set(Refs.Panel_PopUp, "Text_Message", Label("Message", popUp.transform));
        var accept = Btn("Button_Accept", popUp.transform, () => popUp.SetActive(false));
        var close = Btn("Button_Close", popUp.transform, () => popUp.SetActive(false));
        Set(Refs.Panel_PopUp, "Button_Accept", accept);
        Set(Refs.Panel_PopUp, "Button_Close", close);
        Set(Refs.Panel_PopUp, "Text_Accept", Label("AcceptLabel", accept.transform));
        Set(Refs.Panel_PopUp, "Text_Close", Label("CloseLabel", close.transform));
    }

    void BuildMainMenu()
    {
        Refs.Panel_MainMenu = Panel("Panel_MainMenu", Refs.Panel_Menu.transform);
        var logo = Img("Logo", Refs.Panel_MainMenu.transform).gameObject.AddComponent<ImageLocal>();
        Set(logo, "ImageLangList", new List<ImageLang> {
            new ImageLang { name = "English", Language = SystemLanguage.English, LangSprite = Blank("logo English") },
            new ImageLang { name = "Russian", Language = SystemLanguage.Russian, LangSprite = Blank("logo Russian") } });
        Btn("Button_Play", Refs.Panel_MainMenu.transform, () => { Refs.Panel_MainMenu.SetActive(false); Refs.Panel_WeaponSelect.SetActive(true); }, "Text_Play");
        Btn("Button_Shop", Refs.Panel_MainMenu.transform, Refs.Panel_Shop.GetComponent<PanelShop>().GoToShop, "Text_Shop");
    }

    void BuildWeaponSelection()
    {
        var panel = Refs.Panel_WeaponSelect = Panel("Panel_WeaponSelect", Refs.Panel_Menu.transform);
        var selection = panel.AddComponent<WeaponSelectionPanel>();
        var item = Img("WeaponItem", Prefabs, null, 0, 0, 200, 100).gameObject.AddComponent<WeaponSelectionItem>();
        item.gameObject.AddComponent<Button>().onClick.AddPersistentListener(item.OnItemClick);
        Set(item, "selectedWeapon", Img("Selected", item.transform, Blank("selected")).gameObject);
        Set(item, "notSelectedWeapon", Img("NotSelected", item.transform, Blank("not selected")).gameObject);
        Set(item, "notBuyedWeapon", Img("NotBought", item.transform, Blank("locked")).gameObject);
        Set(item, "selectedWeaponImage", Img("Image", item.transform.Find("Selected")));
        Set(item, "notSelectedWeaponImage", Img("Image", item.transform.Find("NotSelected")));
        Set(item, "notBuyedWeaponImage", Img("Image", item.transform.Find("NotBought")));
        Set(item, "weaponCost", Label("Cost", item.transform.Find("NotBought")));

        Set(selection, "weaponSelectionItemPrefab", item);
        Set(selection, "weaponSelectionItemContainer", Ui("WeaponList", panel.transform).transform);
        Set(selection, "weaponPreviewImage", Img("Preview", panel.transform));
        Set(selection, "weaponName", Label("WeaponName", panel.transform));
        Set(selection, "weaponDamage", Label("WeaponDamage", panel.transform));
        Set(selection, "coinsAmount", Label("Coins", panel.transform));
        Set(selection, "upgradeCost", Label("UpgradeCost", panel.transform));
        Set(selection, "upgradeLevel", Label("UpgradeLevel", panel.transform));
        var segments = Ui("UpgradeSegments", panel.transform).transform;
        Set(selection, "upgradeSegments", Enumerable.Range(0, 5).Select(i => Img("Segment", segments, Blank("segment")).gameObject).ToList());
        Btn("Button_Upgrade", panel.transform, selection.OnUpgradeButtonClick, "Text_Upgrade");
        Btn("Button_Shop", panel.transform, Refs.Panel_Shop.GetComponent<PanelShop>().GoToShop, "Text_Shop");
        Btn("Button_Back", panel.transform, () => { panel.SetActive(false); Refs.Panel_MainMenu.SetActive(true); }, "Text_Back");
        Set(selection, "goButton", Btn("Button_Go", panel.transform, () => { panel.SetActive(false); Refs.Panel_MissionSelection.SetActive(true); }, "Text_Go"));
    }

    void BuildMissionSelection()
    {
        var panel = Refs.Panel_MissionSelection = Panel("Panel_MissionSelection", Refs.Panel_Menu.transform);
        var selection = panel.AddComponent<MissionSelectionPanel>();
        var item = Img("LevelItem", Prefabs, null, 0, 0, 300, 200).gameObject.AddComponent<MissionSelectionLevelItem>();
        item.gameObject.AddComponent<Button>().onClick.AddPersistentListener(item.OnLevelItemClick);
        var opened = Img("Opened", item.transform, Blank("opened")).gameObject;
        var preOpened = Img("PreOpened", item.transform, Blank("pre-opened")).gameObject;
        Set(item, "openedLevel", opened);
        Set(item, "preOpenedLevel", preOpened);
        var frame = Img("Selection", item.transform, Blank("selection frame")).gameObject;
        frame.SetActive(false);
        Set(item, "selectionLevel", frame);
        Set(item, "levelImage", Img("LevelImage", opened.transform));
        Set(item, "openedLevelLabel", Label("LevelName", opened.transform));
        Set(item, "preOpenedLevelLabel", Label("LockLabel", preOpened.transform));

        var objectives = Ui("Objectives", panel.transform).transform;
        selection.LevelObjectiveItems = Enumerable.Range(0, 3).Select(i =>
        {
            var objective = Ui("Objective", objectives).AddComponent<MissionSelectionObjectiveItem>();
            Set(objective, "objectiveLabel", Label("ObjectiveLabel", objective.transform));
            objective.gameObject.SetActive(false);
            return objective;
        }).ToList();
        Set(selection, "levelItemPrefab", item);
        Set(selection, "objectivesItemContainer", objectives);
        Set(selection, "levelItemContainer", Ui("LevelList", panel.transform).transform);
        Btn("Button_Back", panel.transform, () => { panel.SetActive(false); Refs.Panel_WeaponSelect.SetActive(true); }, "Text_Back");
        Set(selection, "nextButton", Btn("Button_Next", panel.transform, () => { panel.SetActive(false); Refs.CTR_UI.Player_StartGame(); }, "Text_Next"));
    }

    void BuildLevelResult()
    {
        var panel = Panel("Panel_LevelResult", Refs.Panel_Menu.transform);
        Refs.Panel_LevelResult = panel.AddComponent<LevelResultPanel>();
        var win = Ui("Win", panel.transform);
        Label("Text_Win", win.transform);
        var lose = Ui("Lose", panel.transform);
        Label("Text_Lose", lose.transform);
        Set(Refs.Panel_LevelResult, "winResult", win);
        Set(Refs.Panel_LevelResult, "loseResult", lose);
        Set(Refs.Panel_LevelResult, "winCoinsText", Label("EarnedCoins", panel.transform));
        Btn("Button_Back", panel.transform, Refs.Panel_LevelResult.OnBackButtonClick, "Text_Back");
        Btn("Button_Restart", panel.transform, Refs.Panel_LevelResult.OnRestartButtonClick, "Text_Restart");
        Btn("Button_NextLevel", win.transform, Refs.Panel_LevelResult.OnNextButtonClick, "Text_Next");
    }

    void BuildShop()
    {
        var panel = Refs.Panel_Shop = Panel("Panel_Shop", Refs.Panel_Menu.transform);
        var shop = panel.AddComponent<PanelShop>();
        var view = Ui("ScrollView", panel.transform, 960, 540, 1920, 600);
        var scroll = view.AddComponent<SingleScrollView>();
        scroll.Content = Ui("Content", view.transform).transform;
        scroll._ShopData = Refs.ShopData_ScriptableObject;
        foreach (var product in Refs.ShopData_ScriptableObject.products)
        {
            var item = Img("ShopItem", scroll.Content, Blank("coins"), product.index * 640, 0, 600, 500).gameObject.AddComponent<ShopItem>();
            item.productid = product.productId;
            Set(item, "TextTitle", Label("Title", item.transform));
            Set(item, "TextBonus", Label("Bonus", item.transform));
            Set(item, "StorePrice", Label("Price", item.transform));
            Set(item, "TextPromo", Label("Promo", item.transform));
            Set(item, "PromoFlag", Img("PromoFlag", item.transform, Blank("promo flag")));
            Btn("Button_Buy", item.transform, item.BuyProduct, "Text_Buy");
        }
        scroll.PrevButton = Btn("Button_Previous", view.transform, scroll.Previous);
        scroll.NextButton = Btn("Button_NextPage", view.transform, scroll.Next);
        scroll.PrevButton.onClick.AddPersistentListener(shop.UpdateBullets);
        scroll.NextButton.onClick.AddPersistentListener(shop.UpdateBullets);
        view.AddComponent<UnityEngine.EventSystems.EventTrigger>().pointerUp.AddPersistentListener(shop.UpdateBullets);
        scroll.PrevButtonImage = scroll.PrevButton.GetComponent<Image>();
        scroll.NextButtonImage = scroll.NextButton.GetComponent<Image>();
        var pages = Ui("Pages", panel.transform).transform;
        Set(shop, "Bullets", Enumerable.Range(0, 2).Select(i => Img("Page", pages)).ToArray());
        Set(shop, "Sprite_BulletActive", Blank("page active"));
        Set(shop, "Sprite_BulletInactive", Blank("page inactive"));
        Set(shop, "ScrollView_Attached", scroll);
        Set(shop, "CoinsAmount", Label("Coins", panel.transform));
        Btn("Button_Cheats", panel.transform, shop.TurnOnCheats);
        Btn("Button_Restore", panel.transform, () => MyIAPManager.Instance.RestorePurchases(), "Text_Restore");
        Btn("Button_Back", panel.transform, () => { panel.SetActive(false); Refs.Panel_MainMenu.SetActive(true); }, "Text_Back");
    }

    void BuildInGame()
    {
        var panel = Refs.Panel_InGame.transform;
        var ui = Refs.CTR_UI;
        Refs.Stick_Move = (RectTransform)Img("MoveStick", Ui("MoveStickArea", panel, 240, 270, 200, 200).transform, Blank("stick")).transform;
        Refs.CrosshairImage_Simple = Img("Crosshair", panel, null, 960, 540);
        Refs.CrosshairImage_Sniper = Img("SniperCrosshair", panel, null, 960, 540);
        Refs.CrosshairImage_Sniper.enabled = false;
        Refs.Zoom_Multiplier = Img("ZoomImage", panel, Blank("zoom"), 960, 540);
        Refs.Zoom_Multiplier.enabled = false;
        Refs.Aim_ProgressBar = Img("AimBar", panel, Blank("aim bar"), 960, 500);
        Refs.Aim_ProgressBar.fillAmount = 0f;
        var enemyHealthImage = Img("EnemyHealthImage", panel, Blank("enemy health"), 960, 1000).gameObject;
        Refs.EnemyHealth = Ui("EnemyHealthSlider", enemyHealthImage.transform).AddComponent<Slider>();
        enemyHealthImage.SetActive(false);

        Refs.DamageAnimationController = Ui("DamageNumbers", panel, 960, 600).AddComponent<DamageAnimationController>();
        var damageNumber = Ui("DamageNumber", Prefabs).AddComponent<AnimatedDamage>();
        Set(damageNumber, "damage", damageNumber.gameObject.AddComponent<Text>());
        Set(Refs.DamageAnimationController, "animatedDamagePrefab", damageNumber);
        Set(Refs.DamageAnimationController, "lifeTime", 1.5f);

        var health = Ui("PlayerHealth", panel, 200, 1000).AddComponent<PlayerHealth>();
        Set(health, "healthSlider", Slider("HealthSlider", health.transform, 100));
        Set(health, "armorSlider", Slider("ArmorSlider", health.transform, 100));
        var flash = Img("DamageFlash", health.transform);
        flash.color = Color.clear;
        Set(health, "damageImage", flash);
        Set(health, "directionDamagePool", Enumerable.Range(0, 3).Select(i =>
        {
            var direction = Ui("DamageDirection", panel, 960, 540).AddComponent<AnimatedDamageDirection>();
            var image = Img("DirectionImage", direction.transform, Blank("damage direction"));
            image.color = Color.clear;
            Set(direction, "directionImage", image);
            return direction;
        }).ToList());
        Set(Refs.CTR_Player, "playerHealth", health);

        var weapon = Refs.Player_WeaponController;
        Set(weapon, "playerUsualAim", Refs.CrosshairImage_Simple);
        Set(weapon, "playerSniperAim", Refs.CrosshairImage_Sniper);
        Set(weapon, "bulletsAmountText", Label("Bullets", panel));
        var reload = Slider("ReloadSlider", panel, 1);
        reload.gameObject.SetActive(false);
        Set(weapon, "reloadSlider", reload);

        Refs.MiniMapItemsContainer = (RectTransform)Ui("MiniMap", panel, 1760, 920, 200, 200).transform;
        var icon = Ui("MiniMapIcon", Prefabs).AddComponent<UIMinimapData>();
        Set(icon, "image", icon.gameObject.AddComponent<Image>());
        Set(Refs.CTR_MiniMap, "itemPrefab", icon);

        Refs.Panel_PointCapture = Ui("PointCapture", panel, 960, 900).AddComponent<PointCapturePanel>();
        Set(Refs.Panel_PointCapture, "timeCounter", Label("CaptureTime", Refs.Panel_PointCapture.transform));
        Refs.Panel_PointCapture.gameObject.SetActive(false);
        Refs.Panel_EnemyWaveCounter = Ui("WaveCounter", panel, 960, 950).AddComponent<UIEnemyWaveCounter>();
        Set(Refs.Panel_EnemyWaveCounter, "waveCounterText", Label("WaveText", Refs.Panel_EnemyWaveCounter.transform));
        Refs.Panel_EnemyWaveCounter.gameObject.SetActive(false);

        Btn("Button_Jump", panel, ui.Player_Jump, "Text_Jump");
        Btn("Button_Reload", panel, ui.Player_Reload, "Text_Reload");
        Btn("Button_Aim", panel, ui.Player_AimMode_Toggle, "Text_Aim");
        Btn("Button_Run", panel, () => ui.Player_MovementMode_Run(true), "Text_Run");
        Btn("Button_Walk", panel, () => ui.Player_MovementMode_Run(false), "Text_Walk");
        Btn("Button_Crouch", panel, ui.Player_MovementMode_Crouch, "Text_Crouch");
        BuildPause(panel);
        Btn("Button_Pause", panel, () => Refs.Panel_Pause.gameObject.SetActive(true), "Text_Pause");
    }

    void BuildPause(Transform inGame)
    {
        var panel = Panel("Panel_Pause", inGame);
        Refs.Panel_Pause = panel.AddComponent<PausePanel>();
        var item = Ui("PauseMissionItem", Prefabs).AddComponent<PausePanelMissionItem>();
        Set(item, "missionCompletedImage", Img("Completed", item.transform, Blank("completed")).gameObject);
        Set(item, "missionInProgressImage", Img("InProgress", item.transform, Blank("in progress")).gameObject);
        Set(item, "missionLabel", Label("MissionLabel", item.transform));
        Set(Refs.Panel_Pause, "pausePanelMissionItemPrefab", item);
        Set(Refs.Panel_Pause, "pausePanelMissionItemContainer", Ui("MissionList", panel.transform).transform);
        Set(Refs.Panel_Pause, "coinsAmount", Label("PauseCoins", panel.transform));
        Set(Refs.Panel_Pause, "levelLabel", Label("LevelName", panel.transform));

        var mapIcon = Ui("PauseMapIcon", Prefabs).AddComponent<PausePanelUIMapData>();
        Set(mapIcon, "image", mapIcon.gameObject.AddComponent<Image>());
        Set(Refs.PausePanelCamera, "pausePanelUIMapDataPrefab", mapIcon);
        Set(Refs.PausePanelCamera, "uiMapTransform", Ui("PauseMap", panel.transform, 960, 540, 400, 400).transform);
        Btn("Button_Resume", panel.transform, () => panel.SetActive(false), "Text_Resume");
        Btn("Button_Restart", panel.transform, Refs.Panel_Pause.OnRestartButtonClick, "Text_Restart");
        Btn("Button_Base", panel.transform, () => { panel.SetActive(false); Refs.CTR_UI.BackToBase(); }, "Text_Base");
    }

    static Slider Slider(string name, Transform parent, float max)
    {
        var slider = Ui(name, parent).AddComponent<Slider>();
        slider.maxValue = max;
        return slider;
    }
}
