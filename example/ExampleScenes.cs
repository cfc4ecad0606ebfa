using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.Examples;

/// <summary>The scenes of the UI Extensions examples: each a Canvas, an EventSystem and the example's objects.</summary>
public static partial class Scenes
{
    static Transform UiRoot()
    {
        Add<EventSystem>(Make("EventSystem"));
        GameObject canvas = Make("Canvas");
        Add<Canvas>(canvas);
        return canvas.transform;
    }

    static void Menus()
    {
        Transform canvas = UiRoot();
        GameObject options = Make("OptionsMenu", canvas);
        OptionsMenu menu = Add<OptionsMenu>(options);
        menu.Slider = Add<Slider>(Make("Slider", options.transform));
        menu.Slider.value = 0.5f;
        Button("MagicButton", options.transform, menu.OnMagicButtonPressed);

        GameObject awesome = Make("AwesomeMenu", canvas, false);
        AwesomeMenu awesomeMenu = Add<AwesomeMenu>(awesome);
        awesomeMenu.Background = Add<Image>(Make("Background", awesome.transform));
        awesomeMenu.Title = Label("Title", awesome.transform);
        Button("HideButton", awesome.transform, AwesomeMenu.Hide);
    }

    /// <summary>
    /// Canvas/ScrollView (the view and its ScrollPositionController) with an inactive Cell template
    /// (Image, the cell, a Message Text, a Button when pressable) and the Content that holds its copies.
    /// </summary>
    static void ScrollScene<TScene, TView, TCell>(bool pressable) where TScene : Component where TView : Component where TCell : Component
    {
        GameObject view = Make("ScrollView", UiRoot());
        GameObject cellBase = Make("Cell", view.transform, false);
        Image image = Add<Image>(cellBase);
        TCell cell = Add<TCell>(cellBase);
        Set(cell, "message", Label("Message", cellBase.transform));
        if (pressable)
        {
            Set(cell, "image", image);
            Set(cell, "button", Add<Button>(cellBase));
        }
        TView scrollView = Add<TView>(view);
        Set(scrollView, "scrollPositionController", Add<ScrollPositionController>(view));
        Set(scrollView, "cellBase", cellBase);
        Set(scrollView, "cellContainer", Make("Content", view.transform).transform);
        Set(Add<TScene>(Make("Scene")), "scrollView", scrollView);
    }

    static void Scroll01() => ScrollScene<Example01Scene, Example01ScrollView, Example01ScrollViewCell>(false);
    static void Scroll02() => ScrollScene<Example02Scene, Example02ScrollView, Example02ScrollViewCell>(true);
    static void Scroll03() => ScrollScene<Example03Scene, Example03ScrollView, Example03ScrollViewCell>(true);

    static void Cooldown()
    {
        GameObject button = Make("CooldownButton", UiRoot());
        Add<Image>(button);
        CooldownButton cooldown = Add<CooldownButton>(button);
        cooldown.CooldownTimeout = 3f;
        GameObject mask = Make("CooldownMask", button.transform);
        Add<Image>(mask);
        Add<SoftMaskScript>(mask);
        Add<CooldownEffect_SAUIM>(mask).cooldown = cooldown;
    }

    /// <summary>Canvas/HorizontalScrollSnap/Content/Page0..3, turned by the buttons Canvas/Pagination/Page0..3.</summary>
    static void Pagination()
    {
        Transform canvas = UiRoot();
        GameObject snap = Make("HorizontalScrollSnap", canvas);
        HorizontalScrollSnap hss = Add<HorizontalScrollSnap>(snap);
        Transform content = Make("Content", snap.transform).transform;
        Set(hss, "content", content);
        Transform pagination = Make("Pagination", canvas).transform;
        for (int i = 0; i < 4; i++)
        {
            Label("Page" + i, content, "Page " + i);
            PaginationScript page = Add<PaginationScript>(Button("Page" + i, pagination).gameObject);
            page.hss = hss;
            page.Page = i;
        }
    }

    static void Radial()
    {
        Transform canvas = UiRoot();
        UpdateRadialValue update = Add<UpdateRadialValue>(Make("RadialValue", canvas));
        update.input = Add<InputField>(Make("InputField", canvas));
        update.slider = Add<RadialSlider>(Make("RadialSlider", canvas));
        Button("ValueButton", canvas, update.UpdateSliderValue);
        Button("AngleButton", canvas, update.UpdateSliderAndle);
    }
}
