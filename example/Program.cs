// The start: plays the engine's part for the game's scripts. It builds one small scene in code, as a
// scene load would, steps frames, clicks the buttons and prints what happens.
using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Items;
using Mimenia.SDK.Networking;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    // Wakes only when activated, so that its fields are set first, as a scene load does.
    static GameObject Inactive(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        // A child made here stays off by its own flag, so activating the parent later does not
        // wake it: GameObject.Toggle only descends into children whose own flag is on.
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Gives the object an Animator with one layer of the named states, each one second long, the
    /// first being the default, and the float parameters speed and random.
    /// </summary>
    static Animator Animated(GameObject go, params string[] states)
    {
        var animator = go.AddComponent<Animator>();
        var parameters = Array.ConvertAll(new[] { "speed", "random" }, p => new AnimatorControllerParameter { name = p, type = AnimatorControllerParameterType.Float });
        // With a length of 1, normalizedTime grows by deltaTime times speed each frame: 60 frames
        // of 1/60 at speed 1 add 1.0.
        animator.controller = new AnimatorController { layers = new[] { Array.ConvertAll(states, s => (s, 1f)) }, parameters = parameters };
        return animator;
    }

    /// <summary>
    /// Turns the hash of the current layer 0 state back into a name by hashing each state name of
    /// the controller and comparing.
    /// </summary>
    static string State(Animator animator) =>
        Array.Find(animator.controller.layers[0], s => Animator.StringToHash(s.name) == animator.GetCurrentAnimatorStateInfo(0).shortNameHash).name;

    static void Main()
    {
        Console.WriteLine($"{CurrentBundle.name} {CurrentBundle.version}, {CurrentBundle.identifier}, revision {CurrentBundle.revision}");
        // Billboard.LateUpdate reads Camera.main every frame, and Camera.main is null without an
        // active Camera, so this comes before any frame runs a Billboard.
        new GameObject("Camera").AddComponent<Camera>();
        var map = Inactive("Map");
        map.AddComponent<Map>();
        map.AddComponent<Train>();
        var mapAnimator = Animated(map, "off", "on");
        // Switching on runs Map.Awake and Train.Awake, which publish Map.mapObject and
        // Train.instance, with the Animator already attached.
        map.SetActive(true);
        var playerObject = Inactive("Player");
        var player = playerObject.AddComponent<Player>();
        // Added before activation because Player.Awake collects the PlayerStored components once;
        // a module added later would never be saved or told of activation.
        playerObject.AddComponent<PlayerItems>();
        playerObject.SetActive(true);
        // Activate makes this Player.Active, which Player.Quests at the end reads.
        player.Activate();

        var wood = ScriptableObject.CreateInstance<ItemData>();
        var tasks = ScriptableObject.CreateInstance<TaskDatabase>();
        var delivery = new TaskData { id = 1, name = "Deliver wood", Category = QuestType.Train };
        delivery.RewardList.Items.Add(wood);
        tasks.entries.Add(delivery);
        tasks.entries.Add(new TaskData { id = 2, name = "Build a house", Category = QuestType.Order });
        var units = ScriptableObject.CreateInstance<UnitDatabase>();
        units.entries.Add(new UnitData { id = 7, name = "Worker" });
        var manager = Inactive("DataManager").AddComponent<DataManager>();
        // The databases are set while the manager is off, because DataManager.Awake copies them
        // into its static fields once, on activation.
        Engine.Set(manager, "unitDatabase", units);
        Engine.Set(manager, "taskDatabase", tasks);
        manager.gameObject.SetActive(true);
        Console.WriteLine($"Task 1: {TaskDatabase.instance[1].name} ({tasks.GetCategory(delivery.GetCategoryID())}); Train or Order tasks: {tasks.GetByCategory(QuestType.Train, QuestType.Order).Count}; wood from: {tasks.GetProducers(wood)[0].name}");
        // units[8] is null because the indexer uses List.Find and only id 7 was added, so the
        // output shows none.
        Console.WriteLine($"Unit 7: {UnitDatabase.instance[7].name} ({units.GetCategory(0)}); unit 8: {units[8]?.name ?? "none"}; IdPropertyExample prints:");
        // The object is active, so AddComponent runs Awake and OnEnable before id is set to 7;
        // only Start, run by the Engine.Frame below, sees 7.
        new GameObject("IdPropertyExample").AddComponent<IdPropertyExample>().id = 7;
        Engine.Frame();

        var prefab = new GameObject("Unit");
        Animated(new GameObject("Body") { transform = { parent = prefab.transform } }, "idle", "idle2", "move", "pause");
        var look = prefab.AddComponent<UnitAppearance2D>();
        look.idleAnimationStates.AddRange(new StringHashed[] { "idle", "idle2" });
        look.OnPauseAnimation = "pause";
        var node = new GameObject("Node") { transform = { localPosition = new Vector3(3, 1) } };
        var unit = UnitAppearance.Spawn(node.transform, prefab.transform);
        var body = unit.Animator;
        // The increment runs Engine.Frame after the body, so frame 0 prints before any frame,
        // frame 25 after 25 frames (about 0.42 s), and 51 frames run in all.
        for (int frame = 0; frame <= 50; frame++, Engine.Frame())
            if (frame % 25 == 0) Console.WriteLine($"Spawned unit at {unit.transform.position}, frame {frame}: scale {unit.transform.localScale}");
        unit.OnMove(new Vector3(10, 1));
        Console.WriteLine($"Move right: {State(body)}, reverted {unit.Reverted}");
        unit.OnStop();
        float random = body.GetFloat(Hash.random);
        // 130 frames at 1/60 move Time.time on by about 2.17 s.
        for (int i = 0; i < 130; i++) Engine.Frame();
        Console.WriteLine($"Stop: {State(body)}, random {random:0.00} then {body.GetFloat(Hash.random):0.00}");
        unit.OnPause();
        unit.speed = 2;
        unit.gameObject.SetActive(false);
        // On the way back on, the unit's own components get OnEnable before the Body child's
        // Animator, switched off with it, rebinds to idle and clears its parameters.
        unit.gameObject.SetActive(true);
        Console.WriteLine($"Pause, disable, enable: {State(body)}, speed {body.GetFloat(Hash.idSpeed)}");
        UnitAppearance.Despawn(unit);

        var car = new GameObject("Car");
        var carAnimator = Animated(car, "stoit_levo", "stoit_pravo", "edet_levo", "edet_pravo");
        var carLook = car.AddComponent<UnitAppearance2DCarMechanim>();
        carLook.OnMove(new Vector3(0.01f, -0.01f), 3);
        Console.WriteLine($"Car moves down-right: {State(carAnimator)} at speed {carAnimator.speed:0.00}, reverted {carLook.Reverted}");
        carLook.OnMove(new Vector3(1, 1), 3);
        carLook.OnStop();
        Console.WriteLine($"Car moves up-right, stops: {State(carAnimator)} at speed {carAnimator.speed}");

        var skeleton = new GameObject("SpineUnit").AddComponent<SkeletonAnimation>();
        var spine = skeleton.gameObject.AddComponent<UnitAppearance2DSpine>();
        spine.idleAnimationStates.Add("idle");
        spine.OnMove(Vector3.right);
        Console.WriteLine($"Spine unit moves: {skeleton.AnimationName}");
        spine.TriggerState(Hash.idMove);
        var carSkeleton = new GameObject("SpineCar").AddComponent<SkeletonAnimation>();
        carSkeleton.gameObject.AddComponent<UnitAppearance2DCarSpine>().OnMove(new Vector3(1, 1));
        Console.WriteLine($"Spine car moves up-right: {carSkeleton.AnimationName}, Billboard added: {carSkeleton.GetComponent<Billboard>() != null}");

        var banner = Inactive("Banner");
        // These children stay off when the banner is activated, so their components get no Awake
        // or OnEnable.
        Inactive("Image", banner.transform).AddComponent<RawImage>();
        Inactive("Label", banner.transform).AddComponent<Text>();
        var button = banner.AddComponent<BannerButton>();
        banner.SetActive(true);
        // LoadedFile.GetValue indexes its dictionary directly, so any FileParam left out here
        // throws KeyNotFoundException when read.
        button.init(new LoadedFile(new Texture(), new Dictionary<FileParam, string> { [FileParam.DESCR] = "Summer sale", [FileParam.URL] = "https://store.example/sale" }));
        Console.WriteLine($"Banner: {button.text.text}, texture shown: {button.img.texture != null}; click:");
        button.onClick.Invoke();

        IAPWrapper.Purchase("gold_10");
        // The store object is active, so Awake and OnEnable run here; its Start waits for the
        // Engine.Frame that follows, before the second purchase.
        new GameObject("Store").AddComponent<IAPFBWrapper>();
        Engine.Frame();
        IAPWrapper.Purchase("gold_10");
        // Player.Serialize writes only modules whose CanSave is true, each under its GetNameShort
        // key.
        Console.WriteLine($"Saved player: {player.Serialize().ToJsonString()}");

        var bundles = Inactive("Bank").AddComponent<BankBundles>();
        // Engine.Set looks through the type and its base types for the field, public or private,
        // and throws MissingFieldException if none declares it.
        Engine.Set(bundles, "savedList", new List<VirtualGood> { new VirtualGood { id = "gold_10" }, new VirtualGood { id = "gold_50" } });
        bundles.gameObject.SetActive(true);
        Console.WriteLine($"Bank: {string.Join(", ", BankBundles.list.ConvertAll(g => g.id))}");

        var window = Inactive("Window").AddComponent<SampleWindow>();
        var close = new GameObject("Close").AddComponent<Button>();
        var some = new GameObject("Some").AddComponent<Button>();
        Engine.Set(window, "closeButton", close);
        Engine.Set(window, "someButton", some);
        // Open switches the window on, running Awake and OnEnable with both buttons already set,
        // then calls OnOpen; Close calls OnClose before switching it off.
        window.Open();
        some.onClick.Invoke();
        close.onClick.Invoke();
        Console.WriteLine($"Window shown after close: {window.gameObject.activeSelf}");

        var slider = Inactive("Slider").AddComponent<UIValueSliderWithArrow>();
        var arrow = new GameObject("Arrow").transform;
        Engine.Set(slider, "arrow", arrow);
        slider.countText = new GameObject("Count").AddComponent<Text>();
        (slider.min, slider.max, slider.maxValue) = (-100, 100, 100);
        slider.gameObject.SetActive(true);
        foreach (int value in new[] { 25, 150 })
        {
            // The setter stores the number and hands it straight to SetValue, so 150, above
            // maxValue 100, reaches SetValue unchanged.
            slider.value = value;
            Console.WriteLine($"Slider at {value} of 100: arrow x {arrow.localPosition.x}, text {slider.countText.text}");
        }

        IDropTarget target = new GameObject("DropTarget").AddComponent<DropTargetSample>();
        Console.WriteLine($"Drop target: {target.GetTarget().name}, Animator {target.GetAnimator()?.name ?? "none"}, trigger {target.GetAnimatorDropTriggerName() ?? "none"}");

        var marquee = Inactive("Marquee").AddComponent<EntityMarquee>();
        Inactive("Chest", marquee.transform).AddComponent<Chest>();
        marquee.gameObject.SetActive(true);
        // Player.Quests reads Player.Active, set by Activate above; the event reaches only
        // handlers that have subscribed.
        Player.Quests.TrainSent();
        Console.WriteLine($"Marquee on, chest {marquee.Chest.name}; train sent: map plays {State(mapAnimator)}");
        marquee.gameObject.SetActive(false);
        Player.Quests.TrainReturned();
        Console.WriteLine($"Marquee off, chest {marquee.Chest?.name ?? "none"}; train back: map plays {State(mapAnimator)}");
    }
}
