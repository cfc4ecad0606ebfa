/*
 * Loads each example scene by name, drives it only through Host clicks and waits, and then asserts
 * on the resulting component state found by hierarchy path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>The UI Extensions examples, driven as a user would.</summary>
public class ExampleScenesTests
{
    static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();

    [Fact]
    public void MagicButtonOpensAwesomeMenuAndHideButtonClosesIt()
    {
        Scenes.Load("menus");
        // The slider starts at 0.5 and the menu does not exist until the button is clicked.
        Assert.Equal(0.5f, Get<Slider>("Canvas/OptionsMenu/Slider").value);
        Assert.Null(GameObject.Find("Canvas/AwesomeMenu"));
        Host.Click(GameObject.Find("Canvas/OptionsMenu/MagicButton"));
        Assert.Equal("RGBA(64, 98, 17, 255)", ((Color32)Get<Image>("Canvas/AwesomeMenu/Background").color).ToString());
        // The expected title is built with the same {0:P} format, so it follows the current
        // culture rather than a fixed string.
        Assert.Equal(string.Format("This menu is {0:P} awesome", 0.5f), Get<Text>("Canvas/AwesomeMenu/Title").text);
        Host.Click(GameObject.Find("Canvas/AwesomeMenu/HideButton"));
        Assert.Null(GameObject.Find("Canvas/AwesomeMenu"));
    }

    [Fact]
    public void ScrollViewShowsTheFirstCells()
    {
        Scenes.Load("scroll01");
        // Collects the Text of every active scene object, in scene order, so exactly three cells
        // must be showing.
        var shown = Host.SceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(t => t != null);
        Assert.Equal(new[] { "Cell 0", "Cell 1", "Cell 2" }, shown.Select(t => t.text));
    }

    [Theory, InlineData("scroll02"), InlineData("scroll03")]
    public void PressedCellIsSelectedAndCentred(string scene)
    {
        Scenes.Load(scene);
        GameObject Cell(int i) => GameObject.Find("Canvas/ScrollView/Content/Cell" + i);
        Host.Click(Cell(2));
        // One second gives the centring movement time to finish before the colour and the zero
        // local position are checked.
        Host.Wait(1f);
        Assert.Equal(new Color(0f, 0.5f, 1f), Cell(2).GetComponent<Image>().color);
        Assert.Equal(Color.white, Cell(0).GetComponent<Image>().color);
        Assert.Equal(Vector3.zero, Cell(2).transform.localPosition);
    }

    [Fact]
    public void CooldownCutsHalfTheMaskHalfwayThrough()
    {
        Scenes.Load("cooldown");
        Host.Click(GameObject.Find("Canvas/CooldownButton"));
        Host.Wait(1.5f);
        Assert.InRange(Get<SoftMaskScript>("Canvas/CooldownButton/CooldownMask").CutOff, 0.48f, 0.53f);
    }

    [Fact]
    public void PageButtonTurnsToItsPage()
    {
        Scenes.Load("pagination");
        Host.Click(GameObject.Find("Canvas/Pagination/Page2"));
        Assert.Equal(2, Get<HorizontalScrollSnap>("Canvas/HorizontalScrollSnap").CurrentPage);
    }

    [Fact]
    public void TypedTextSetsTheRadialSlider()
    {
        Scenes.Load("radial");
        var input = Get<InputField>("Canvas/InputField");
        var slider = Get<RadialSlider>("Canvas/RadialSlider");
        // ToString uses the current culture, so the field holds a number written the way the
        // scene's parser will read it.
        input.text = 0.25f.ToString();
        Host.Click(GameObject.Find("Canvas/ValueButton"));
        // Value 0.25 maps to 0.25 × 360 = 90 degrees, and unparsable text resets both to zero.
        Assert.Equal((0.25f, 90f), (slider.Value, slider.Angle));
        input.text = "abc";
        Host.Click(GameObject.Find("Canvas/ValueButton"));
        Assert.Equal((0f, 0f), (slider.Value, slider.Angle));
        input.text = "90";
        Host.Click(GameObject.Find("Canvas/AngleButton"));
        Assert.Equal((0.25f, 90f), (slider.Value, slider.Angle));
    }
}
