/*
 * Exercises GUI pieces in a scene: a banner fed a loaded file, a sample window, a value slider
 * with an arrow, a drop target and the entity marquee. References a component needs are given as
 * children or set through Engine.Set while its object is inactive, and the object is activated
 * afterward. Results are read from the components, from the log Output or from an animator's
 * state. The marquee tests share a map holding a train, plus an activated player, so that train
 * events can be raised through Player.Quests.
 */
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Networking;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InterfaceTests : Scene
{
    /// <summary>
    /// Builds a loaded file with a description and a link, which the banner shows and opens.
    /// </summary>
    static LoadedFile File(Texture texture) => new LoadedFile(texture, new Dictionary<FileParam, string>
    {
        [FileParam.DESCR] = "Summer sale",
        [FileParam.URL] = "https://store.example/sale",
    });

    [Fact]
    public void BannerShowsTheFileAndOpensItsLink()
    {
        var go = Inactive("Banner");
        var image = Inactive("Image", go.transform).AddComponent<RawImage>();
        var label = Inactive("Label", go.transform).AddComponent<Text>();
        var banner = go.AddComponent<BannerButton>();
        go.SetActive(true);
        var texture = new Texture();
        // Here the banner finds the image and label on its children; in the second case they sit
        // on its own object.
        banner.init(File(texture));
        Assert.Same(texture, image.texture);
        Assert.Equal("Summer sale", label.text);
        banner.onClick.Invoke();
        // Clicking is expected to log an OpenURL line carrying the file's link.
        Assert.Contains("OpenURL https://store.example/sale", Output);

        var own = new GameObject("OwnBanner");
        var ownImage = own.AddComponent<RawImage>();
        var ownLabel = own.AddComponent<Text>();
        own.AddComponent<BannerButton>().init(File(texture));
        Assert.Equal((texture, "Summer sale"), (ownImage.texture, ownLabel.text));
    }

    [Fact]
    public void WindowOpensClicksAndCloses()
    {
        var go = Inactive("Window");
        var window = go.AddComponent<SampleWindow>();
        var close = new GameObject("Close").AddComponent<Button>();
        var some = new GameObject("Some").AddComponent<Button>();
        Engine.Set(window, "closeButton", close);
        Engine.Set(window, "someButton", some);
        // Opening activates the window's object, and the close button deactivates it again.
        window.Open();
        Assert.True(go.activeSelf);
        some.onClick.Invoke();
        Assert.Equal("Button click!", Output.Trim());
        close.onClick.Invoke();
        Assert.False(go.activeSelf);
    }

    UIValueSliderWithArrow Slider(out Transform arrow)
    {
        var go = Inactive("Slider");
        var slider = go.AddComponent<UIValueSliderWithArrow>();
        arrow = new GameObject("Arrow").transform;
        arrow.localPosition = new Vector3(0, 7);
        Engine.Set(slider, "arrow", arrow);
        slider.countText = new GameObject("Count").AddComponent<Text>();
        (slider.min, slider.max, slider.maxValue) = (-100, 100, 100);
        go.SetActive(true);
        return slider;
    }

    [Fact]
    public void SliderPlacesArrowAndText()
    {
        var slider = Slider(out var arrow);
        slider.value = 25;
        // 25 of 100 is a quarter of the way from -100 to 100, so the arrow sits at -50 and keeps
        // its y of 7.
        Assert.Equal(new Vector3(-50, 7), arrow.localPosition);
        Assert.Equal("25/100", slider.countText.text);
        slider.showAsPercentage = true;
        slider.value = 25;
        Assert.Equal("25%", slider.countText.text);
    }

    [Fact]
    public void SliderClampsAndShowsBareValueWithoutMaximum()
    {
        var slider = Slider(out var arrow);
        slider.value = 150;
        // Values past either end clamp the arrow to 100 or -100, but the text still shows the
        // value as given.
        Assert.Equal((100f, "150/100"), (arrow.localPosition.x, slider.countText.text));
        slider.value = -20;
        Assert.Equal(-100, arrow.localPosition.x);
        slider.maxValue = 0;
        slider.value = 42;
        // With a maximum of 0 the text shows the bare value, and the arrow sits at 100.
        Assert.Equal((100f, "42"), (arrow.localPosition.x, slider.countText.text));
    }

    [Fact]
    public void DropTargetIsItsOwnObject()
    {
        // The drop target names its own object and has neither an animator nor a drop trigger.
        IDropTarget target = new GameObject("Target").AddComponent<DropTargetSample>();
        Assert.Equal("Target", target.GetTarget().name);
        Assert.Null(target.GetAnimator());
        Assert.Null(target.GetAnimatorDropTriggerName());
    }

    EntityMarquee Marquee(bool unlocked, bool withChest, out Animator map)
    {
        var mapObject = Inactive("Map");
        mapObject.AddComponent<Map>();
        mapObject.AddComponent<Train>().unlocked = unlocked;
        // The map view's animator switches between off and on; with the train unlocked it is
        // expected to be on once the marquee is enabled.
        map = Animated(new GameObject("MapView") { transform = { parent = mapObject.transform } }, "off", "on");
        mapObject.SetActive(true);
        var player = Inactive("Player");
        player.AddComponent<Player>();
        player.SetActive(true);
        player.GetComponent<Player>().Activate();
        var go = Inactive("Marquee");
        var marquee = go.AddComponent<EntityMarquee>();
        // When wanted, the chest is a child that the marquee is expected to find on enable.
        if (withChest) Inactive("Chest", go.transform).AddComponent<Chest>();
        go.SetActive(true);
        return marquee;
    }

    [Fact]
    public void MarqueeFollowsTheTrainWhileItsViewIsOn()
    {
        var marquee = Marquee(true, true, out var map);
        Assert.Equal("Chest", marquee.Chest.name);
        Assert.Equal("on", State(map));
        // While the marquee is enabled, a returned train turns the view off and a sent one turns
        // it on.
        Player.Quests.TrainReturned();
        Assert.Equal("off", State(map));
        Player.Quests.TrainSent();
        Assert.Equal("on", State(map));
        Player.Quests.TrainReturned();
        marquee.gameObject.SetActive(false);
        // Disabling drops the chest and stops the view from following the train in either
        // direction.
        Assert.Null(marquee.Chest);
        Player.Quests.TrainSent();
        Assert.Equal("off", State(map));
        map.Play("on");
        Player.Quests.TrainReturned();
        Assert.Equal("on", State(map));
    }

    [Fact]
    public void MarqueeWithoutChestOrUnlockedTrain()
    {
        var marquee = Marquee(false, false, out var map);
        map.Play("on");
        marquee.gameObject.SetActive(false);
        marquee.gameObject.SetActive(true);
        Assert.Null(marquee.Chest);
        // With the train locked, enabling the marquee turns the view off even after it was played
        // on.
        Assert.Equal("off", State(map));
    }
}
