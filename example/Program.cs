// The start: plays the engine's part for the game's scripts. It builds one small scene in code, as a
// scene load would, steps frames, clicks the buttons and prints what happens.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Items;
using Mimenia.SDK.Networking;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    // An object that wakes only when activated, so that its fields can be set first, as a scene load does.
    static GameObject Inactive(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent;
        return go;
    }

    static AnimatorController Controller(params string[] states) => new AnimatorController
    {
        layers = new[] { Array.ConvertAll(states, s => (s, 1f)) },
        parameters = new[]
        {
            new AnimatorControllerParameter { name = "move", type = AnimatorControllerParameterType.Trigger },
            new AnimatorControllerParameter { name = "speed", type = AnimatorControllerParameterType.Float },
            new AnimatorControllerParameter { name = "random", type = AnimatorControllerParameterType.Float },
        },
    };

    static string State(Animator animator) =>
        Array.Find(animator.controller.layers[0], s => Animator.StringToHash(s.name) == animator.GetCurrentAnimatorStateInfo(0).shortNameHash).name;

    static void Main()
    {
        Console.WriteLine($"{CurrentBundle.name} {CurrentBundle.version}, {CurrentBundle.identifier}, revision {CurrentBundle.revision}");
        new GameObject("Camera").AddComponent<Camera>();

        var map = Inactive("Map");
        map.AddComponent<Map>();
        var mapAnimator = map.AddComponent<Animator>();
        mapAnimator.controller = Controller("off", "on");
        map.AddComponent<Train>();
        map.SetActive(true);

        var playerObject = Inactive("Player");
        var player = playerObject.AddComponent<Player>();
        playerObject.AddComponent<PlayerItems>();
        playerObject.SetActive(true);
        player.Activate();

        var wood = ScriptableObject.CreateInstance<ItemData>();
        var tasks = ScriptableObject.CreateInstance<TaskDatabase>();
        var delivery = new TaskData { id = 1, name = "Deliver wood", Category = QuestType.Train };
        delivery.RewardList.Items.Add(wood);
        tasks.entries.Add(delivery);
        tasks.entries.Add(new TaskData { id = 2, name = "Build a house", Category = QuestType.Order });
        tasks.Settings.Add(new TaskDatabase.CategorySettings { Category = QuestType.Train });
        var units = ScriptableObject.CreateInstance<UnitDatabase>();
        units.entries.Add(new UnitData { id = 7, name = "Worker" });
        var data = Inactive("DataManager");
        var manager = data.AddComponent<DataManager>();
        Engine.Set(manager, "unitDatabase", units);
        Engine.Set(manager, "taskDatabase", tasks);
        data.SetActive(true);
        Console.WriteLine($"Task 1: {TaskDatabase.instance[1].name}, category {tasks.GetCategory(delivery.GetCategoryID())}");
        Console.WriteLine($"Train tasks: {TaskDatabase.instance.GetByCategory(QuestType.Train).Count}, of Train or Order: {tasks.GetByCategory(QuestType.Train, QuestType.Order).Count}");
        Console.WriteLine($"Wood comes from: {tasks.GetProducers(wood)[0].name}; Train price formula: {tasks.Settings[0].TaskPrice.Formula}");
        Console.WriteLine($"Unit 7: {UnitDatabase.instance[7].name}, category {units.GetCategory(0)}; unit 8: {units[8]?.name ?? "none"}");
        var idObject = Inactive("IdPropertyExample");
        idObject.AddComponent<IdPropertyExample>().id = 7;
        idObject.SetActive(true);

        var prefab = new GameObject("Unit");
        var body = new GameObject("Body");
        body.transform.parent = prefab.transform;
        body.AddComponent<Animator>().controller = Controller("idle", "idle2", "move", "pause");
        body.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var look = prefab.AddComponent<UnitAppearance2D>();
        look.idleAnimationStates.Add("idle");
        look.idleAnimationStates.Add("idle2");
        look.OnPauseAnimation = "pause";
        var node = new GameObject("Node");
        node.transform.localPosition = new Vector3(3, 1);
        var unit = UnitAppearance.Spawn(node.transform, prefab.transform);
        Console.WriteLine($"Spawned under {unit.transform.parent.name} at {unit.transform.position}, scale {unit.transform.localScale}");
        Frames(23);
        Console.WriteLine($"Scale after 23 frames: {unit.transform.localScale}");
        Frames(30);
        Console.WriteLine($"Scale after 53 frames: {unit.transform.localScale}");
        unit.OnMove(new Vector3(10, 1));
        Console.WriteLine($"Move right: state {State(unit.Animator)}, moving {unit.IsMoving}, reverted {unit.Reverted}");
        unit.OnStop();
        float random = unit.Animator.GetFloat(Hash.random);
        Frames(130);
        Console.WriteLine($"Stop: state {State(unit.Animator)}, random {random:0.00} then {unit.Animator.GetFloat(Hash.random):0.00}");
        unit.OnPause();
        unit.speed = 2;
        unit.gameObject.SetActive(false);
        unit.gameObject.SetActive(true);
        Console.WriteLine($"Pause, then disable and enable: state {State(unit.Animator)}, speed {unit.Animator.GetFloat(Hash.idSpeed)}");
        UnitAppearance.Despawn(unit);
        Console.WriteLine($"Despawned: {(bool)unit}");

        var car = new GameObject("Car");
        car.AddComponent<Animator>().controller = Controller("stoit_levo", "stoit_pravo", "edet_levo", "edet_pravo");
        var carLook = car.AddComponent<UnitAppearance2DCarMechanim>();
        carLook.OnMove(new Vector3(-0.01f, -0.01f), 3);
        Console.WriteLine($"Car moves down-left: {State(carLook.Animator)} at speed {carLook.Animator.speed:0.00}, reverted {carLook.Reverted}");
        carLook.OnMove(new Vector3(1, 1), 3);
        carLook.OnStop();
        Console.WriteLine($"Car moved up-right and stopped: {State(carLook.Animator)} at speed {carLook.Animator.speed}, reverted {carLook.Reverted}");

        var spine = new GameObject("SpineUnit");
        var skeleton = spine.AddComponent<SkeletonAnimation>();
        var spineLook = spine.AddComponent<UnitAppearance2DSpine>();
        spineLook.idleAnimationStates.Add("idle");
        spineLook.OnPauseAnimation = "sit";
        spineLook.OnMove(new Vector3(-1, 0));
        Console.WriteLine($"Spine unit moves: {skeleton.AnimationName}");
        spineLook.OnStop();
        Console.WriteLine($"Spine unit stops: {skeleton.AnimationName}");
        spineLook.OnPause();
        Console.WriteLine($"Spine unit pauses: {skeleton.AnimationName}");
        spineLook.TriggerState(Hash.idMove);

        var spineCar = new GameObject("SpineCar");
        var carSkeleton = spineCar.AddComponent<SkeletonAnimation>();
        spineCar.AddComponent<UnitAppearance2DCarSpine>().OnMove(new Vector3(1, 1));
        Console.WriteLine($"Spine car moves up-right: {carSkeleton.AnimationName}, with a Billboard: {spineCar.GetComponent<Billboard>() != null}");

        var banner = Inactive("Banner");
        Inactive("Image", banner.transform).AddComponent<RawImage>();
        Inactive("Label", banner.transform).AddComponent<Text>();
        var button = banner.AddComponent<BannerButton>();
        banner.SetActive(true);
        var texture = new Texture();
        button.init(new LoadedFile(texture, new Dictionary<FileParam, string> { [FileParam.DESCR] = "Summer sale", [FileParam.URL] = "https://store.example/sale" }));
        Console.WriteLine($"Banner shows its texture: {button.img.texture == texture}, text: {button.text.text}");
        button.onClick.Invoke();

        IAPWrapper.Purchase("gold_10");
        new GameObject("Store").AddComponent<IAPFBWrapper>();
        Engine.Frame();
        IAPWrapper.Purchase("gold_10");
        Console.WriteLine($"Signed in as {AccessToken.CurrentAccessToken.UserId}; saved player: {player.Serialize().ToJsonString()}");

        Console.WriteLine($"Bank before any is awake: {BankBundles.list == null}");
        var bank = Inactive("Bank");
        var bundles = bank.AddComponent<BankBundles>();
        Engine.Set(bundles, "savedList", new List<VirtualGood> { new VirtualGood { id = "gold_10" }, new VirtualGood { id = "gold_50" } });
        Engine.Set(bundles, "specialOffers", new List<VirtualGood> { new VirtualGood { id = "starter" } });
        bank.SetActive(true);
        Console.WriteLine($"Bank: {string.Join(", ", BankBundles.list.ConvertAll(g => g.id))}; offers: {BankBundles.SpecialOffers[0].id}");

        var windowObject = Inactive("Window");
        var window = windowObject.AddComponent<SampleWindow>();
        var close = new GameObject("Close").AddComponent<Button>();
        var some = new GameObject("Some").AddComponent<Button>();
        Engine.Set(window, "closeButton", close);
        Engine.Set(window, "someButton", some);
        window.Open();
        Console.WriteLine($"Window open: {windowObject.activeSelf}");
        some.onClick.Invoke();
        close.onClick.Invoke();
        Console.WriteLine($"Window open after close: {windowObject.activeSelf}");

        var sliderObject = Inactive("Slider");
        var slider = sliderObject.AddComponent<UIValueSliderWithArrow>();
        var arrow = new GameObject("Arrow").transform;
        Engine.Set(slider, "arrow", arrow);
        slider.countText = new GameObject("Count").AddComponent<Text>();
        slider.min = -100;
        slider.max = 100;
        slider.maxValue = 100;
        sliderObject.SetActive(true);
        slider.value = 25;
        Console.WriteLine($"Slider at 25 of 100: arrow x {arrow.localPosition.x}, text {slider.countText.text}");
        slider.showAsPercentage = true;
        slider.value = 150;
        Console.WriteLine($"Slider at 150 of 100: arrow x {arrow.localPosition.x}, text {slider.countText.text}");

        IDropTarget target = new GameObject("DropTarget").AddComponent<DropTargetSample>();
        Console.WriteLine($"Drop target: {target.GetTarget().name}, Animator {target.GetAnimator()?.ToString() ?? "none"}, trigger {target.GetAnimatorDropTriggerName() ?? "none"}");

        var marqueeObject = Inactive("Marquee");
        var marquee = marqueeObject.AddComponent<EntityMarquee>();
        Inactive("Chest", marqueeObject.transform).AddComponent<Chest>();
        marqueeObject.SetActive(true);
        Console.WriteLine($"Marquee view on: chest {marquee.Chest.name}, map plays {State(mapAnimator)}");
        Player.Quests.TrainSent();
        Console.WriteLine($"Train sent: map plays {State(mapAnimator)}");
        Player.Quests.TrainReturned();
        Console.WriteLine($"Train back: map plays {State(mapAnimator)}");
        marqueeObject.SetActive(false);
        Player.Quests.TrainSent();
        Console.WriteLine($"Marquee view off: chest {marquee.Chest?.name ?? "none"}, map after a send plays {State(mapAnimator)}");
    }
}
