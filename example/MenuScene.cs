/*
 * Builds the menu scene: a PlayerData with three car settings and empty level lists, then a
 * MenuManager wired to the start, main, monster show, shop, upgrade, jam and competitions panels.
 * Only the start menu is created active; the other panels start hidden. BuildShop and BuildUpgrade
 * return their panel and pass back their gold label through out. As a result, the gold labels of
 * five panels end up together in menu.goldText.
 */
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>The menu scene as the scene file would hold it: progress, the menus and their buttons.</summary>
static class MenuScene
{
    /// <summary>
    /// Cars also sizes GameScene's mesh list and the shop. Levels is the button count per level
    /// panel, and MissionLevels is the mission button count on the main menu.
    /// </summary>
    public const int Cars = 3, Levels = 30, MissionLevels = 40;

    public static void Build()
    {
        var data = Obj("PlayerData").AddComponent<PlayerData>();
        // Truck is the only car with unlock set at the start.
        data.carSettings = new[]
        {
            new CarSettings("Truck", 0, 100, 1000, 1) { unlock = true },
            new CarSettings("Digger", 300, 150, 1500, 1.2f),
            new CarSettings("Crusher", 800, 200, 2000, 1.5f),
        };
        // Three CarUpgrade entries per car, as many as the Durability, Power and Control
        // parameters that BuildUpgrade makes.
        foreach (var car in data.carSettings) car.carUpgrade = new[] { new CarUpgrade(), new CarUpgrade(), new CarUpgrade() };
        // Empty arrays rather than null, so the level lists start with no entries.
        data.soloLevelsSettings = new SoloLevelsSettings[0];
        data.competitionsLevelsSettings = new CompetitionsLevelsSettings[0];

        var menu = Obj("MenuManager").AddComponent<MenuManager>();
        menu.carImages = Assets<Sprite>("CarImage", Cars);
        var canvas = Ui("Canvas", null);

        var start = menu.startMenu = Ui("StartMenu", canvas);
        menu.gold = Label("Gold", start);
        menu.playButton = Btn("PlayButton", start);
        // Links is a plain object outside the canvas. Its URLButton methods are the persistent
        // listeners of the two link buttons.
        var links = Obj("Links").AddComponent<URLButton>();
        Btn("FreeGamesButton", start, links.FreeGamesBtn);
        Btn("RateUsButton", start, links.RateUs);

        var main = menu.mainMenu = Ui("MainMenu", canvas, false);
        var mainGold = Label("MainGold", main);
        menu.shopButton = Btn("ShopButton", main);
        menu.upgradeButton = Btn("UpgradeButton", main);
        menu.monsterShowButton = Btn("MonsterShowButton", main);
        menu.setSteeringMenu = Ui("SteeringPanel", main);
        for (int n = 1; n <= 3; n++)
        {
            // type copies n, so each steering button passes its own 1, 2 or 3 instead of the
            // loop's final 4.
            int type = n;
            Btn("Steering" + n, menu.setSteeringMenu, () => menu.SetSteering(type));
        }
        var missions = Ui("MissionLevels", main);
        Btn("MissionsButton", missions, menu.OpenLevels);
        menu.lvl_buttons = new Button[MissionLevels];
        // Mission buttons are numbered from 1: i = 0 builds Mission1, which calls OnLvlButton(1).
        // Each starts non-interactable, with its number label disabled and a lock image.
        for (int i = 0; i < MissionLevels; i++)
        {
            int level = i + 1;
            var button = menu.lvl_buttons[i] = Btn("Mission" + level, missions, () => menu.OnLvlButton(level));
            button.interactable = false;
            Label("MissionLabel" + level, button.gameObject, level.ToString()).enabled = false;
            Img("MissionLock" + level, button.gameObject);
        }

        var show = menu.monsterShowMenu = Ui("MonsterShowMenu", canvas, false);
        menu.jamButton = Btn("JamButton", show);
        menu.competitionsButton = Btn("CompetitionsButton", show);

        // The out parameters return the shop and upgrade gold labels for goldText below.
        menu.shopMenu = BuildShop(canvas, out var shopGold);
        menu.upgradeMenu = BuildUpgrade(canvas, menu, out var upgradeGold);

        var jam = menu.monsterJamMenu = Ui("MonsterJamMenu", canvas, false);
        var solo = jam.AddComponent<SoloLevels>();
        solo.gold = Label("SoloGold", jam);
        solo.backButton = Btn("SoloBack", jam);
        solo.bestTimeLabel = Label("BestTime", jam);
        solo.popup = Ui("SoloPopup", jam, false).AddComponent<PopupPanel>();
        menu.competitionsButton2 = Btn("CompetitionsButton2", jam);
        solo.levelButtons = LevelButtons<SoloLevelButton>("Solo", jam);

        var competitionsMenu = menu.competitionsMenu = Ui("CompetitionsMenu", canvas, false);
        var competitions = competitionsMenu.AddComponent<CompetitionsLevels>();
        competitions.gold = Label("CompetitionsGold", competitionsMenu);
        competitions.backButton = Btn("CompetitionsBack", competitionsMenu);
        competitions.popup = Ui("CompetitionsPopup", competitionsMenu, false).AddComponent<PopupPanel>();
        menu.jamButton2 = Btn("JamButton2", competitionsMenu);
        competitions.levelButtons = LevelButtons<CompetitionsLevelButton>("Competition", competitionsMenu);
        // Child 1 is the lock image because LevelButtons adds the label first and the lock second.
        foreach (var button in competitions.levelButtons)
            button.GetComponent<CompetitionsLevelButton>().imageLock = button.transform.GetChild(1).GetComponent<Image>();

        // The start menu's gold label, menu.gold, is kept apart from these five.
        menu.goldText = new[] { mainGold, shopGold, upgradeGold, solo.gold, competitions.gold };
        menu.loadingScreen = Ui("LoadingScreen", canvas, false);
    }

    /// <summary>The level buttons of a panel: child 0 the label, child 1 the lock.</summary>
    static Button[] LevelButtons<T>(string kind, GameObject panel) where T : Component
    {
        // For example, kind "Solo" gives SoloLevel1 to SoloLevel30, each with a T component, a
        // SoloLabelN child and a SoloLockN child.
        var buttons = new Button[Levels];
        for (int i = 0; i < Levels; i++)
        {
            var button = buttons[i] = Btn(kind + "Level" + (i + 1), panel);
            button.gameObject.AddComponent<T>();
            Label(kind + "Label" + (i + 1), button.gameObject);
            Img(kind + "Lock" + (i + 1), button.gameObject);
        }
        return buttons;
    }

    /// <summary>
    /// Five blocks for three cars: blocks 0 and 4 are empty spacers, and blocks 1 to 3 hold
    /// shop.cars[0] to shop.cars[2], laid out 300 apart along x.
    /// </summary>
    static GameObject BuildShop(GameObject canvas, out Text gold)
    {
        var panel = Ui("ShopMenu", canvas, false);
        var shop = panel.AddComponent<ShopMenu>();
        var slider = panel.AddComponent<ShopSlider>();
        gold = shop.goldText = Label("ShopGold", panel);
        shop.priceText = Label("Price", panel);
        shop.buyButton = Btn("BuyButton", panel);
        shop.upgradeButton = Btn("ShopUpgradeButton", panel);
        slider.leftButton = Btn("LeftArrow", panel);
        slider.rightButton = Btn("RightArrow", panel);
        slider.container = Ui("Container", panel);
        slider.blocksArr = new RectTransform[Cars + 2];
        shop.cars = new ShopObject[Cars];
        for (int i = 0; i < Cars + 2; i++)
        {
            bool spacer = i == 0 || i == Cars + 1;
            var block = Ui(spacer ? "Spacer" + i : "Block" + i, slider.container);
            block.At(300 * i, 0, 0);
            slider.blocksArr[i] = (RectTransform)block.transform;
            if (spacer) continue;
            var stats = shop.cars[i - 1] = block.AddComponent<ShopObject>();
            stats.durability = Label("Durability" + i, block);
            stats.power = Label("Power" + i, block);
            stats.control = Label("Control" + i, block);
            stats.carImage = Img("CarImage" + i, block);
        }
        return panel;
    }

    /// <summary>
    /// Three parameter rows, each with a name, a level text, a progress bar, an upgrade button and
    /// a cost. The bar's max is UpgradeMenu.maxUpgradeLevel as it stands right after AddComponent.
    /// </summary>
    static GameObject BuildUpgrade(GameObject canvas, MenuManager menu, out Text gold)
    {
        var panel = Ui("UpgradeMenu", canvas, false);
        var upgrade = panel.AddComponent<UpgradeMenu>();
        gold = upgrade.goldText = Label("UpgradeGold", panel);
        upgrade.carImage = Img("UpgradeCarImage", panel);
        // ShopButton2 sits on the upgrade panel but is stored on MenuManager.
        menu.shopButton2 = Btn("ShopButton2", panel);
        string[] names = { "Durability", "Power", "Control" };
        upgrade.upgradeParams = new UpgradeParam[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var param = upgrade.upgradeParams[i] = Ui(names[i] + "Param", panel).AddComponent<UpgradeParam>();
            param.paramName = names[i];
            param.paramNameText = Label(names[i] + "Name", param.gameObject);
            param.paramProgressText = Label(names[i] + "Level", param.gameObject);
            param.paramProgressSlider = Bar(names[i] + "Progress", param.gameObject, upgrade.maxUpgradeLevel);
            param.upgradeButton = Btn(names[i] + "Upgrade", param.gameObject);
            param.costText = Label(names[i] + "Cost", param.gameObject);
        }
        return panel;
    }
}
