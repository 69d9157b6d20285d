/*
 * Build, the only public method, first creates the data assets from OreTable: ores, item groups,
 * items and recipes. It then creates the scene objects and sets each component's public fields
 * directly; private serialized fields go through Set by reflection. The small factories at the
 * bottom each create a named child object and return the component that the caller stores, so most
 * wiring is one expression per field. Prefab roots come from EngineHost.CreatePrefab rather than
 * Node. All of this runs between EngineHost.BeginLoad and EngineHost.EndLoad, and EndLoad is
 * handed the pool, generator and player objects by reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Code;
using Crusher;
using Crusher.Core;
using Crusher.Enums;
using Crusher.UI;
using GeneralScripts;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What Unity's scene file and assets would hold, built in code: every MonoBehaviour of the game on
    /// its object with the fields its code reads, the prefabs, and the game data (ores, wheels, items,
    /// recipes). Art is a named blank sprite. Objects wake in the order the code needs: pool, generator,
    /// player, then the rest.
    /// </summary>
    public static class GameScene
    {
        /// <summary>Name, coins a piece, kg a piece, tonnes crushed to unlock.</summary>
        static readonly (string name, int value, float weight, long tons)[] OreTable =
        {
            ("Stone", 2, 5, 0), ("Pumpkin", 4, 5, 0), ("Coal", 6, 6, 1), ("Copper", 12, 8, 5), ("Iron", 25, 10, 20),
            ("Silver", 50, 12, 60), ("Gold", 100, 15, 150), ("Ruby", 200, 18, 400), ("Emerald", 400, 20, 1000),
            ("Diamond", 800, 25, 2500), ("Uranium", 1600, 30, 6000)
        };

        public static void Build()
        {
            // Every asset, object and prefab below is created between this call and the EndLoad
            // call at the end of Build.
            EngineHost.BeginLoad();

            // These four lists fill in step, one pass per OreTable row. Each pass adds one ore,
            // one item group, four items (three refines plus one engine) and one recipe. With the
            // 11 rows the lists end with 11 ores, 44 items, 11 recipes and 11 groups.
            var ores = new List<Ore>();
            var items = new List<Item>();
            var recipes = new List<Recipe>();
            var groups = new List<ItemGroup>();
            foreach (var (name, value, weight, tons) in OreTable)
            {
                // Asset sets the ore's object name, which OrePrefab below reads to name the shard
                // prefabs and their sprites.
                var ore = Asset<Ore>(name);
                ore.oreValue = value;
                ore.weight = weight;
                ore.requiredTons = tons;
                // Art makes a blank sprite carrying only this name, so every ore has a distinct
                // sprite to tell it apart.
                ore.sprite = Art(name);
                ore.requirementSprite = Art(name + " requirement");
                // The ore is passed by reference, so the small shard's OreDebris points at this
                // same ore asset with all its values.
                ore.bigOre = OrePrefab(ore);
                ores.Add(ore);
                var group = Asset<ItemGroup>(name + " refines");
                group.oreName = name;
                // Each group holds three items named from the ore, in this order: for Copper,
                // "Copper Gear", "Copper Plate" and "Copper Dust". The recipe below depends on
                // that order.
                group.items = new[] { "Gear", "Plate", "Dust" }.Select(part => Asset<Item>($"{name} {part}")).ToList();
                groups.Add(group);
                items.AddRange(group.items);
                // The dust is in no recipe, so it never drops.
                var recipe = Asset<Recipe>(name + " Engine");
                // Take(2) picks the Gear and the Plate, so the Iron Engine recipe needs Iron Gear
                // and Iron Plate.
                recipe.items = group.items.Take(2).ToList();
                // The result shares its recipe's name but is a separate Item asset, and it is not
                // in any item group.
                recipe.result = Asset<Item>(name + " Engine");
                // The engine goes into the player's item list alongside the three refines, which
                // is how the list reaches four items per ore.
                items.Add(recipe.result);
                recipes.Add(recipe);
            }

            var pool = Node("OrePool");
            // The generator sits at y = 5, above the slope at y = 3, the wheels at y = 0 and the
            // collect zone at y = -4.
            var generatorObject = Node("OreGenerator", null, true, new Vector3(0, 5));
            var generator = generatorObject.AddComponent<OreGenerator>();
            // _Pool is not public on OreGenerator, so Set writes it by reflection; the pool
            // component lives on its own OrePool object.
            Set(generator, "_Pool", pool.AddComponent<ObjectPool>());
            generator.itemGroups = groups;
            // The refine box is a prefab, not a scene object; the generator holds only the
            // template.
            generator.refineBox = RefineBoxPrefab();

            var playerObject = Node("Player");
            var player = playerObject.AddComponent<Player>();
            player.AllAvailableOres = ores;
            player.AllAvailableItems = items;
            player.AllRecipes = recipes;
            // The first three wheels need an ore: index 0 is Stone, 4 is Iron and 6 is Gold in
            // OreTable order. The last three have no required ore and carry a WheelCondition
            // instead.
            player.AllAvailableWheels = new List<WheelObject>
            {
                Wheel("Basic", ores[0]), Wheel("Saw", ores[4]), Wheel("Titan", ores[6]),
                Special("Social", WheelCondition.FacebookLink), Special("Explorer", WheelCondition.IdleWorldLink), Special("Castle", WheelCondition.IdleCastleLink)
            };
            // Premium wheels have no required ore. Each has a store key and a price string, which
            // BuyDialog shows as plain text. They are kept apart from AllAvailableWheels.
            player.AllPremiumWheels = new List<WheelObject> { Premium("Golden", "wheel_golden", "$1.99"), Premium("Crystal", "wheel_crystal", "$4.99") };
            // Both event wheels need only Stone, the first ore.
            player.AllEventWheels = new List<WheelObject> { Wheel("Pumpkin Wheel", ores[0]), Wheel("Ghost Wheel", ores[0]) };
            // The starting wheel is Basic, the same object that BuildMenu later gives the wheel
            // slot prefab as its first wheel.
            player.selectedWheel = player.AllAvailableWheels[0];
            // Trophies sits on the player's own object, so it is created after the player's lists
            // are set.
            player.trophies = playerObject.AddComponent<Trophies>();

            // At z = -10 the camera sits in front of the sprites, which are placed at z = 0.
            var camera = Node("Main Camera", null, true, new Vector3(0, 0, -10));
            // The MainCamera tag is what Unity's Camera.main looks up.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<AudioSource>();
            Node("Sfx").AddComponent<AudioSource>();
            Node("GoogleAds").AddComponent<GoogleAds>();

            // The crusher: ore falls from the generator through the wheels' teeth; shards fall on to the collect zone.
            Node("Slope", null, true, new Vector3(0, 3)).AddComponent<OreSlopeRotator>().speed = 10;
            // Only the left wheel's object is kept, because the turbo controller drives that
            // wheel's WheelRotator. The right wheel is built the same way but referenced nowhere
            // else.
            var leftWheel = CrusherWheel("LeftWheel", -0.8f);
            CrusherWheel("RightWheel", 0.8f);
            var collectZone = Node("CollectZone", null, true, new Vector3(0, -4));
            // Unity tags are matched by exact string, so this must stay "CollectZone".
            collectZone.tag = "CollectZone";
            var zone = collectZone.AddComponent<BoxCollider2D>();
            // The zone is 20 units wide and 1 tall, centred on x = 0.
            zone.size = new Vector2(20, 1);
            // As a trigger, the zone reports shards that enter it without stopping them
            // physically.
            zone.isTrigger = true;
            // The fire starts inactive; the turbo controller gets it as fireEffect.
            var fire = Node("TurboFire", null, false);
            fire.AddComponent<SpriteRenderer>().sprite = Art("turbo fire");
            var particles = Node("TurboParticles").AddComponent<ParticleSystem>();

            var canvas = Node("Canvas").transform;
            Pro("Cash", canvas).gameObject.AddComponent<DisplayCash>();
            Pro("AdBonus", canvas).gameObject.AddComponent<DisplayAdBonus>();
            Pro("TurboBonus", canvas).gameObject.AddComponent<DisplayTurboBonus>();

            var turbo = Node("Turbo", canvas).AddComponent<TurboController>();
            // The turbo button and its bar start inactive.
            turbo.button = Button("TurboButton", turbo.transform, "TURBO", null, false);
            var hold = turbo.button.gameObject.AddComponent<HoldButton>();
            // HoldButton raises separate press and release events, which map straight onto the
            // controller's onPress and onRelease, so holding the button keeps turbo on.
            hold.onPress.AddListener(turbo.onPress);
            hold.onRelease.AddListener(turbo.onRelease);
            // The bar's range is 0 to 1.
            turbo.turboBar = Slider("TurboBar", turbo.transform, 1, false);
            turbo.rotator = leftWheel.GetComponent<WheelRotator>();
            turbo.fireEffect = fire;
            turbo.intesifyParticles = particles;

            var ads = Node("AdsPanel", canvas).AddComponent<AdsPanelController>();
            // The ad panel's text, button and timer all start inactive.
            ads.infoText = Label("AdInfo", ads.transform, "Watch a short ad: income x2 for 10 min!", false);
            ads.adButton = Button("AdButton", ads.transform, "Income x2", null, false);
            ads.adAvailableSlider = Slider("AdTimer", ads.transform, 1, false);

            // BuildDialogs must run before BuildMenu, because the wheel list built in BuildMenu
            // needs the BuyDialog it returns.
            BuildUpgrades(canvas);
            var buyDialog = BuildDialogs(canvas, player);
            BuildMenu(canvas, ores, player.AllAvailableWheels[0], buyDialog);

            var layout = Node("Layout", canvas).AddComponent<PlatformAdjuster>();
            // Both layouts start active; the adjuster holds the two objects.
            layout.phoneSetup = Picture("PhoneLayout", layout.transform, "phone layout").gameObject;
            layout.tabletSetup = Picture("TabletLayout", layout.transform, "tablet layout").gameObject;

            EngineHost.EndLoad(pool, generatorObject, playerObject);
        }

        static void BuildUpgrades(Transform canvas)
        {
            // Tabs is made first, but its controller is added only at the end, once the three
            // panels it points to exist.
            var tabsObject = Node("Tabs", canvas);
            var upgrades = Node("Upgrades", canvas);

            // The wheel panel stays active while the line and production panels start inactive, so
            // the wheel tab is the one shown first.
            var wheel = Node("WheelUpgrades", upgrades.transform).AddComponent<WheelBonusPanel>();
            wheel.wheelSpeedUpgradeButton = Upgrade("WheelSpeedButton", wheel.transform, "Rotation speed");
            wheel.wheelToothCount = Upgrade("ToothCountButton", wheel.transform, "Teeth");
            wheel.wheelToothSize = Upgrade("ToothSizeButton", wheel.transform, "Tooth size");
            wheel.wheelTurboPower = Upgrade("TurboPowerButton", wheel.transform, "Turbo power");
            wheel.wheelTurboRechargeTime = Upgrade("TurboRechargeButton", wheel.transform, "Turbo recharge");
            wheel.wheelTurboTime = Upgrade("TurboTimeButton", wheel.transform, "Turbo time");

            var line = Node("LineUpgrades", upgrades.transform, false).AddComponent<LineBonusPanel>();
            line.lineSpeed = Upgrade("LineSpeedButton", line.transform, "Line speed");
            line.lineToothCount = Upgrade("LineToothCountButton", line.transform, "Line teeth");
            line.lineToothSize = Upgrade("LineToothSizeButton", line.transform, "Line tooth size");
            line.lineValue = Upgrade("LineValueButton", line.transform, "Ore value");

            var production = Node("ProductionUpgrades", upgrades.transform, false).AddComponent<GeneratorBonusPanel>();
            production.generatorSpeed = Upgrade("GeneratorSpeedButton", production.transform, "Ore drops");
            production.generatorCount = Upgrade("GeneratorCountButton", production.transform, "Ores at once");
            production.generatorGravity = Upgrade("GravityButton", production.transform, "Gravity");
            // The press upgrades sit inside a slot object with a PressUpgradeLimit, yet the panel
            // fields still receive the inner Button, like the plain upgrades above.
            production.pressTime = PressUpgrade("PressTime", production.transform, "Press time");
            production.pressRegen = PressUpgrade("PressRegen", production.transform, "Press regeneration");
            production.pressSpeed = PressUpgrade("PressSpeed", production.transform, "Press speed");

            var tabs = tabsObject.AddComponent<OverlapsController>();
            tabs.wheelsOverlapButton = Button("WheelsTab", tabsObject.transform, "Wheel");
            tabs.lineOverlapButton = Button("LineTab", tabsObject.transform, "Line");
            tabs.productionOverlapButton = Button("ProductionTab", tabsObject.transform, "Production");
            // scrollViewContent is the parent of all three panels.
            tabs.scrollViewContent = upgrades;
            tabs.wheelsUpgradesOverlap = wheel.gameObject;
            tabs.lineUpgradesOverlap = line.gameObject;
            tabs.productionUpgradesOverlap = production.gameObject;
            // Both sprite lists use the order wheel, line, production, matching the three tab
            // buttons above.
            tabs.activeSprites = new List<Sprite> { Art("wheel tab on"), Art("line tab on"), Art("production tab on") };
            tabs.inactiveSprites = new List<Sprite> { Art("wheel tab off"), Art("line tab off"), Art("production tab off") };
        }

        static BuyDialog BuildDialogs(Transform canvas, Player player)
        {
            // The confirmation window starts inactive; the controller on the outer object keeps a
            // reference to it.
            var confirmation = Node("ConfirmationDialog", canvas).AddComponent<ConfirmationDialog>();
            confirmation.dialog = Node("Dialog", confirmation.transform, false);
            var dialog = confirmation.dialog.transform;
            // Title and button texts start empty for the controller to fill.
            confirmation.dialogTitle = Label("Title", dialog, "");
            confirmation.dialogDescription = Pro("Description", dialog);
            // The accept and cancel buttons get a null label, so they have no built-in text; their
            // separate AcceptText and CancelText labels are the ones the controller holds.
            confirmation.acceptButton = Button("AcceptButton", dialog, null);
            confirmation.acceptText = Label("AcceptText", confirmation.acceptButton.transform, "");
            confirmation.cancelButton = Button("CancelButton", dialog, null);
            confirmation.cancelText = Label("CancelText", confirmation.cancelButton.transform, "");

            var buyDialog = Node("BuyDialog", canvas).AddComponent<BuyDialog>();
            // The buy window starts inactive; BuyDialog toggles it.
            buyDialog.dialog = Node("BuyWindow", buyDialog.transform, false);
            var window = buyDialog.dialog.transform;
            buyDialog.wheelImage = Picture("BuyWheelImage", window, null);
            buyDialog.wheelName = Label("BuyWheelName", window, "");
            buyDialog.price = Label("BuyPrice", window, "");
            buyDialog.buyButton = Button("BuyButton", window, "Buy");
            buyDialog.closeButton = Button("CloseBuyButton", window, "Close");

            // The consent dialog starts inactive and is stored on the player.
            player.gdprdialog = Node("GDPRDialog", canvas, false).AddComponent<GDPRDialog>();
            // The message label is not stored in any field; only the two buttons are wired.
            Label("ConsentMessage", player.gdprdialog.transform, "We and our partners use your data to show you ads. Do you agree?");
            player.gdprdialog.linkButton = Button("PrivacyPolicyButton", player.gdprdialog.transform, "Privacy policy");
            player.gdprdialog.acceptanceButton = Button("AcceptConsentButton", player.gdprdialog.transform, "Accept");

            // The event wheel popup starts inactive and is stored on the player as newWheelPopUp.
            player.newWheelPopUp = Node("HalloweenPopUp", canvas, false).AddComponent<HalloweenPopUp>();
            var popUp = player.newWheelPopUp.gameObject;
            Label("HalloweenTitle", popUp.transform, "You won an event wheel!");
            player.newWheelPopUp.wheelImage = Picture("WonWheelImage", popUp.transform, null);
            player.newWheelPopUp.wheelName = Label("WonWheelName", popUp.transform, "");
            Close("CloseHalloweenButton", popUp);

            var rating = Node("RatingPopUp", canvas);
            var display = rating.AddComponent<RatingPupUpDisplay>();
            // The rating question starts inactive.
            display.firstQuestion = Node("RatingQuestion", rating.transform, false);
            Label("RatingText", display.firstQuestion.transform, "Do you enjoy crushing? Rate us!");
            // Rate first calls the display's ForwardToPlayStore, then hides the question.
            Button("RateButton", display.firstQuestion.transform, "Rate", () =>
            {
                display.ForwardToPlayStore();
                display.firstQuestion.SetActive(false);
            });
            // Not now only hides the question.
            Close("NotNowButton", display.firstQuestion);
            // The controller is added after the display's question is wired, and it receives the
            // display through popUpDisplayScript.
            rating.AddComponent<RatingPupUpController>().popUpDisplayScript = display;
            // The buy dialog is returned for BuildMenu's wheel list.
            return buyDialog;
        }

        static void BuildMenu(Transform canvas, List<Ore> ores, WheelObject firstWheel, BuyDialog buyDialog)
        {
            // Each menu button opens its panel with SetActive(true). Each panel starts inactive
            // and has its own Close button that hides it again.
            var menu = Node("Menu", canvas).transform;

            var oresPanel = Node("OresPanel", canvas, false);
            var oresButton = Button("OresButton", menu, "Ores", () => oresPanel.SetActive(true));
            // The new-ore badge starts hidden.
            oresButton.gameObject.AddComponent<NewOreMark>().newOreMark = Picture("NewOreBadge", oresButton.transform, "new ore badge", false).gameObject;
            // The OreSlot component on OreList holds only the slot prefab.
            Node("OreList", oresPanel.transform).AddComponent<OreSlot>().oreSlotPrefab = OreSlotPrefab();
            Close("CloseOresButton", oresPanel);

            var wheelsPanel = Node("WheelsPanel", canvas, false);
            Button("WheelsButton", menu, "Wheels", () => wheelsPanel.SetActive(true));
            var wheelList = Node("WheelList", wheelsPanel.transform).AddComponent<WheelSlots>();
            // The slot prefab's first wheel is the Basic wheel.
            wheelList.wheelSlot = WheelSlotPrefab(firstWheel);
            // _BuyDialog is set by reflection because it is not public.
            Set(wheelList, "_BuyDialog", buyDialog);
            Close("CloseWheelsButton", wheelsPanel);

            var refinesPanel = Node("RefinesPanel", canvas, false);
            Button("RefinesButton", menu, "Refines", () => refinesPanel.SetActive(true));
            var refines = refinesPanel.AddComponent<RefinesController>();
            refines.itemsContent = Node("Items", refinesPanel.transform).transform;
            // The item prefab is a bare root with one Text.
            refines.itemPrefab = EngineHost.CreatePrefab("Item");
            refines.itemPrefab.AddComponent<Text>();
            refines.chestsContent = Node("Chests", refinesPanel.transform).transform;
            refines.chestPrefab = ChestPrefab();
            // The forge opens from a button inside the refines panel rather than from the menu,
            // and it starts inactive.
            var forgeObject = Node("Forge", canvas, false);
            Button("OpenForgeButton", refinesPanel.transform, "Forge", () => forgeObject.SetActive(true));
            Close("CloseRefinesButton", refinesPanel);

            var forge = forgeObject.AddComponent<ForgeController>();
            forge.forgeButton = Button("HammerButton", forgeObject.transform, "Hammer!");
            // The forge progress runs from 0 to 10.
            forge.progressSlider = Slider("ForgeProgress", forgeObject.transform, 10);
            // The success panel and the fail label both start inactive.
            forge.successPanel = Node("SuccessPanel", forgeObject.transform, false);
            Label("SuccessTitle", forge.successPanel.transform, "Forged!");
            var success = forge.successPanel.AddComponent<SuccesPanelController>();
            success.itemName = Label("ForgedItem", forge.successPanel.transform, "");
            forge.failPanel = Label("FailPanel", forgeObject.transform, "The forge failed", false).gameObject;

            var settingsPanel = Node("SettingsPanel", canvas, false);
            Button("SettingsButton", menu, "Settings", () => settingsPanel.SetActive(true));
            var settings = settingsPanel.AddComponent<Settings>();
            var panel = settingsPanel.transform;
            settings.soundButton = Button("MuteButton", panel, "Mute");
            settings.soundsSlider = Slider("VolumeSlider", panel);
            // Both vibration images are children of the toggle's object.
            settings.vibrationToggle = Node("VibrationToggle", panel).AddComponent<Toggle>();
            settings.toggleOnImage = Picture("VibrationOn", settings.vibrationToggle.transform, "vibration on");
            settings.toggleOffImage = Picture("VibrationOff", settings.vibrationToggle.transform, "vibration off");
            settings.facebook = Button("FacebookButton", panel, "Facebook");
            settings.instagram = Button("InstagramButton", panel, "Instagram");
            settings.youtube = Button("YoutubeButton", panel, "YouTube");
            // This node is built directly with a RectTransform because settings.moreGames is a
            // RectTransform. A Node would carry a plain Transform, and the cast below would throw.
            var moreGames = new GameObject("MoreGames", typeof(RectTransform));
            // SetParent with false keeps the object's local position rather than its world
            // position.
            moreGames.transform.SetParent(panel, false);
            settings.moreGames = (RectTransform)moreGames.transform;
            settings.idleWorldAtom = Button("IdleWorldAtomButton", moreGames.transform, "Idle World Atom");
            settings.idleWorld = Button("IdleWorldButton", moreGames.transform, "Idle World");
            settings.idleCastle = Button("IdleCastleButton", moreGames.transform, "Idle Castle");
            // Restore purchases lives on the settings panel's own object.
            var restore = settingsPanel.AddComponent<IosRestorePurchases>();
            restore.restoreLabel = Label("RestoreLabel", panel, "Restore your purchases");
            restore.restoreButton = Button("RestoreButton", panel, "Restore");
            Close("CloseSettingsButton", settingsPanel);

            // The debug panel package's part: a button per option method, a read-out per option property.
            var debugPanel = Node("DebugPanel", canvas, false);
            Button("DebugButton", menu, "Debug", () => debugPanel.SetActive(true));
            // Only public instance methods declared on SROptions itself count. Special names such
            // as property accessors are excluded, and so is any method that takes parameters. Each
            // gets a button labelled with its name.
            foreach (var method in typeof(SROptions).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => !m.IsSpecialName && m.GetParameters().Length == 0))
                Button(method.Name, debugPanel.transform, method.Name, () => method.Invoke(SROptions.Current, null));
            // Each public instance property declared on SROptions gets an empty label with a
            // DebugReadout that holds its PropertyInfo.
            foreach (var property in typeof(SROptions).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                Label(property.Name, debugPanel.transform, "").gameObject.AddComponent<DebugReadout>().property = property;
            Close("CloseDebugButton", debugPanel);
        }

        /// <summary>
        /// Each ore builds three prefab levels. The big ore breaks into 3 medium shards, and each
        /// medium shard breaks into 2 small ones, so one ore ends as 6 small pieces carrying
        /// OreDebris. For Copper the levels are named "Copper Ore", "Copper Medium" and "Copper
        /// Small".
        /// </summary>
        static GameObject OrePrefab(Ore ore)
        {
            // The small shard is the last level: it has no OreBreak, only the OreDebris that
            // points at the ore.
            var small = Piece(ore.name + " Small", 0.5f);
            small.AddComponent<OreDebris>().currentOre = ore;
            // A medium shard is a little larger than the ore, so it starts on the tooth that broke the ore.
            var medium = Piece(ore.name + " Medium", 1f);
            Breaks(medium, small, 2, ObjectPool.OreSize.SMALL_ORE);
            // The big piece's box is 0.8 on a side, against 1 for the medium shard.
            var big = Piece(ore.name + " Ore", 0.8f);
            Breaks(big, medium, 3, ObjectPool.OreSize.MEDIUM_ORE);
            return big;
        }

        static GameObject Piece(string name, float size)
        {
            // Each piece is a physics body with a square box collider; size is the side length.
            // Its sprite carries the same name as the piece.
            var piece = EngineHost.CreatePrefab(name);
            piece.AddComponent<SpriteRenderer>().sprite = Art(name);
            piece.AddComponent<Rigidbody2D>();
            piece.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
            return piece;
        }

        static void Breaks(GameObject piece, GameObject shard, int amount, ObjectPool.OreSize size)
        {
            var oreBreak = piece.AddComponent<OreBreak>();
            // remains holds a single shard prefab, which is spawned ShardsAmount times at the
            // given ShardSize.
            oreBreak.remains = new[] { shard };
            oreBreak.ShardsAmount = amount;
            oreBreak.ShardSize = size;
        }

        static GameObject RefineBoxPrefab()
        {
            var box = EngineHost.CreatePrefab("RefineBox");
            // With a gravity scale of 0.05, the box falls at a twentieth of normal gravity, slower
            // than the ore.
            box.AddComponent<Rigidbody2D>().gravityScale = 0.05f;
            box.AddComponent<BoxCollider2D>();
            // The chest sprite is a child renderer with no sprite set.
            Node("ChestSprite", box.transform).AddComponent<SpriteRenderer>();
            // The collected chest is its own prefab, separate from the box, and RefineBox keeps it
            // as collectedChest.
            var collected = EngineHost.CreatePrefab("CollectedChest");
            collected.AddComponent<Image>();
            collected.AddComponent<Text>();
            collected.AddComponent<ReSkinAnimation>();
            box.AddComponent<RefineBox>().collectedChest = collected;
            return box;
        }

        static GameObject CrusherWheel(string name, float x)
        {
            // The wheel sits at y = 0, with x = -0.8 for the left wheel and 0.8 for the right.
            var wheel = Node(name, null, true, new Vector3(x, 0));
            // This "wheel" tag is matched as an exact string, like the other tags.
            wheel.tag = "wheel";
            var holder = wheel.AddComponent<WheelHolder>();
            // WheelHolder's fields are all private, so Set writes each by reflection. The shield,
            // arm and fire are child sprite renderers that start with default art.
            Set(holder, "_WheelShield", Part("Shield", wheel, "default shield"));
            Set(holder, "_WheelArm", Part("Arm", wheel, "default arm"));
            Set(holder, "_FireAdd", Part("Fire", wheel, "default fire"));
            Set(holder, "_DefaultTooth", Art("default tooth"));
            Set(holder, "_Spawner", wheel.AddComponent<ToothSpawner>());
            // The rotator is added after the tooth spawner and the holder's fields are set.
            wheel.AddComponent<WheelRotator>();
            return wheel;
        }

        static SpriteRenderer Part(string name, GameObject wheel, string sprite)
        {
            // Each part is a child of the wheel, so it moves and turns with it.
            var part = Node(name, wheel.transform).AddComponent<SpriteRenderer>();
            part.sprite = Art(sprite);
            return part;
        }

        static GameObject OreSlotPrefab()
        {
            var slot = EngineHost.CreatePrefab("OreSlot");
            slot.AddComponent<Image>().sprite = Art("ore slot");
            slot.AddComponent<Button>();
            var setUp = slot.AddComponent<OreSlotSetUp>();
            // This assigns the component's own name field, not the GameObject's name.
            setUp.name = Label("Name", slot.transform, "");
            setUp.image = Picture("Icon", slot.transform, null);
            setUp.incomeText = Pro("Income", slot.transform);
            // The unlocked and locked layouts both start active.
            setUp.activeLayout = Node("Unlocked", slot.transform);
            setUp.newText = Pro("New", setUp.activeLayout.transform);
            // The "New!" text is set here on the prefab.
            setUp.newText.text = "New!";
            setUp.selected = Picture("Selected", setUp.activeLayout.transform, "selected mark");
            setUp.inactiveLayout = Node("Locked", slot.transform);
            setUp.padlockImage = Picture("Padlock", setUp.inactiveLayout.transform, "padlock");
            setUp.progressBar = Slider("Progress", setUp.inactiveLayout.transform);
            setUp.requiredTonnes = Pro("Required", setUp.inactiveLayout.transform);
            return slot;
        }

        /// <summary>The slot's inspector value for its wheel is the first wheel, until the list sets its own.</summary>
        static GameObject WheelSlotPrefab(WheelObject firstWheel)
        {
            var slot = EngineHost.CreatePrefab("WheelSlot");
            slot.AddComponent<Image>().sprite = Art("wheel slot");
            var wheelSlot = slot.AddComponent<WheelSlot>();
            // currentButton is private, so Set writes the slot's own Button by reflection.
            Set(wheelSlot, "currentButton", slot.AddComponent<Button>());
            wheelSlot.wheel = firstWheel;
            wheelSlot.wheelImage = Picture("WheelImage", slot.transform, null);
            wheelSlot.padlock = Picture("Padlock", slot.transform, "padlock");
            wheelSlot.premiumFrame = Picture("PremiumFrame", slot.transform, "premium frame");
            wheelSlot.premiumName = Pro("PremiumName", slot.transform);
            wheelSlot.Cost = Pro("Cost", slot.transform);
            wheelSlot.RequiredLabel = Label("RequiredLabel", slot.transform, "Unlocks with");
            wheelSlot.requiredImage = Picture("RequiredOre", slot.transform, null);
            wheelSlot.selected = Picture("Selected", slot.transform, "selected mark").gameObject;
            // The special condition label starts hidden and empty.
            wheelSlot.specialCondition = Label("SpecialCondition", slot.transform, "", false);
            return slot;
        }

        static GameObject ChestPrefab()
        {
            var chest = EngineHost.CreatePrefab("Chest");
            chest.AddComponent<Image>();
            var view = chest.AddComponent<DragAndDropChest>();
            view.myText = Label("Timer", chest.transform, "");
            view.openButton = Button("OpenChestButton", chest.transform, null);
            // The price label is a child of the open button.
            view.priceText = Label("Price", view.openButton.transform, "");
            // The hammer image is stored as its GameObject rather than as an Image.
            view.hammer = Picture("Hammer", chest.transform, "hammer").gameObject;
            return chest;
        }

        static Button PressUpgrade(string name, Transform parent, string title)
        {
            var slot = Node(name + "Slot", parent);
            // The limit gets the button's object and a hidden requirement label, which are the two
            // things it can switch between.
            var limit = slot.AddComponent<PressUpgradeLimit>();
            var button = Upgrade(name + "Button", slot.transform, title);
            limit.upgradeButton = button.gameObject;
            // Unlike the other labels, the requirement text is built from the title, for example
            // "Press time: unlocks with the tenth ore".
            limit.requirementDescription = Label(name + "Requirement", slot.transform, title + ": unlocks with the tenth ore", false).gameObject;
            return button;
        }

        static Button Upgrade(string name, Transform parent, string title)
        {
            // The null label means the button gets no "Label" child; the title, value and cost
            // texts below take its place.
            var button = Button(name, parent, null);
            var upgrade = button.gameObject.AddComponent<UpgradeButton>();
            upgrade.description = Label("Title", button.transform, title);
            upgrade.descriptionPro = Pro("Value", button.transform);
            upgrade.cost = Label("Cost", button.transform, "");
            return button;
        }

        static WheelObject Wheel(string name, Ore requiredOre)
        {
            var wheel = Asset<WheelObject>(name);
            // The five sprites are named from the wheel, for example "Saw icon" and "Saw tooth".
            wheel.icon = Art(name + " icon");
            wheel.wheelShield = Art(name + " shield");
            wheel.fireAdd = Art(name + " fire");
            wheel.arm = Art(name + " arm");
            wheel.tooth = Art(name + " tooth");
            wheel.requiredOre = requiredOre;
            return wheel;
        }

        static WheelObject Special(string name, WheelCondition condition)
        {
            // Special and premium wheels are passed a null required ore.
            var wheel = Wheel(name, null);
            wheel.specialCondition = true;
            wheel.conditionType = condition;
            return wheel;
        }

        static WheelObject Premium(string name, string key, string cost)
        {
            var wheel = Wheel(name, null);
            wheel.Premium = true;
            wheel.Key = key;
            wheel.Cost = cost;
            return wheel;
        }

        static T Asset<T>(string name) where T : ScriptableObject, new()
        {
            // CreateInstance is the ScriptableObject factory; setting name gives the asset its
            // Object.name.
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// A null name gives a null sprite, which is how Picture calls with a null sprite name
        /// leave the image without one.
        /// </summary>
        static Sprite Art(string name) => name == null ? null : new Sprite(name);

        static GameObject Node(string name, Transform parent = null, bool active = true, Vector3 position = default)
        {
            var go = new GameObject(name);
            // A null parent leaves the object at the scene root. The false argument keeps the
            // local transform as it is.
            if (parent != null) go.transform.SetParent(parent, false);
            // The position is applied after parenting, so it is taken relative to the parent.
            go.transform.localPosition = position;
            // The active state is set last, after the parent and position.
            go.SetActive(active);
            return go;
        }

        static Text Label(string name, Transform parent, string text, bool active = true)
        {
            var label = Node(name, parent, active).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// Pro takes no active argument, so its text object is always created active.
        /// </summary>
        static TextMeshProUGUI Pro(string name, Transform parent) => Node(name, parent).AddComponent<TextMeshProUGUI>();

        static Image Picture(string name, Transform parent, string sprite, bool active = true)
        {
            var image = Node(name, parent, active).AddComponent<Image>();
            image.sprite = Art(sprite);
            return image;
        }

        static Button Button(string name, Transform parent, string label, UnityAction onClick = null, bool active = true)
        {
            var go = Node(name, parent, active);
            // Every button gets an Image with the shared "button" sprite.
            go.AddComponent<Image>().sprite = Art("button");
            var button = go.AddComponent<Button>();
            // A null label skips the child text; Upgrade and the dialog buttons rely on this.
            if (label != null) Label("Label", go.transform, label);
            // A null onClick adds no listener, leaving the button for its owning component to
            // wire.
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// The lambda captures the panel, so each Close button hides only its own panel.
        /// </summary>
        static Button Close(string name, GameObject panel) => Button(name, panel.transform, "Close", () => panel.SetActive(false));

        static Slider Slider(string name, Transform parent, float maxValue = 1, bool active = true)
        {
            var slider = Node(name, parent, active).AddComponent<Slider>();
            // The slider's minimum stays at its default; only the maximum is set, 1 unless given.
            slider.maxValue = maxValue;
            return slider;
        }

        /// <summary>A private serialized field, as the inspector sets it.</summary>
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
