/*
 * Tests for individual UI widgets. Each one is spawned in the engine host and driven by clicks,
 * SendMessage, assigned values or elapsed time, and the test then checks textures, colours, label
 * texts or which objects are active. Two helpers spawn widgets with extra components or in an
 * inactive state. Singleton widgets are checked for which instance wins, both across a scene
 * reload and after the singleton registry is cleared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WidgetTests : WorldTest
{
    /// <summary>
    /// Spawns T along with any extra component types on one object and returns the T.
    /// </summary>
    static T Add<T>(string path, params Type[] more) where T : Component =>
        EngineHost.Spawn(path, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();

    /// <summary>
    /// Spawned inactive, so a test can see a widget switch it on.
    /// </summary>
    static GameObject Hidden(string path)
    {
        GameObject go = EngineHost.Spawn(path);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void Job36_UIChangePageStatus_MarksViewedAndResets()
    {
        UIChangePageStatus status = Add<UIChangePageStatus>("UI Root/Steps");
        status.Pages = Enumerable.Range(1, 3).Select(i => Add<UITexture>("UI Root/Steps/Page" + i)).ToArray();
        // Three separate 1×1 textures, so each page's mainTexture can be compared by reference to
        // tell the three states apart.
        status.CurrentPage = new Texture2D(1, 1);
        status.ViewedPage = new Texture2D(1, 1);
        status.NotViewedPage = new Texture2D(1, 1);
        // One frame sets the initial page states before MovePage is called.
        EngineHost.Step();

        // After two moves the first two pages show as viewed and the third as current; Done then
        // resets to page one current and the rest not viewed.
        status.MovePage();
        status.MovePage();
        Assert.Equal(new Texture[] { status.ViewedPage, status.ViewedPage, status.CurrentPage }, status.Pages.Select(p => p.mainTexture));
        status.Done();
        Assert.Equal(new Texture[] { status.CurrentPage, status.NotViewedPage, status.NotViewedPage }, status.Pages.Select(p => p.mainTexture));
    }

    [Fact]
    public void Job36_UIComboSelectionChange_ShowsChoiceWithoutCarriageReturn()
    {
        UIComboSelectionChange combo = Add<UIComboSelectionChange>("UI Root/Combo");
        // Registering OnValueChange by name makes the assignment below call it, and it drops the
        // trailing carriage return when copying to the label.
        combo.List.onChange.Add(new EventDelegate(combo, "OnValueChange"));
        combo.List.value = "Canada\r";
        Assert.Equal("Canada", combo.SelectionText.text);
    }

    [Fact]
    public void Job36_UIPopupItem_ShowsCountryClosesListAndEnablesStateAndZip()
    {
        WebServiceStandIn service = new WebServiceStandIn(Path.Combine(DataDir, "webservice"));
        try
        {
            // The program starts against the local web service built from the data directory; the
            // finally block stops that service even when an assertion fails.
            Program.Start(DataDir, service.Start());
            UILabel shared = Add<UILabel>("UI Root/SelectionText");
            GameObject list = EngineHost.Spawn("UI Root/Scroll View");
            UIPopupItem item = Add<UIPopupItem>("UI Root/Scroll View/Item");
            item.Label.text = "United States of America\r";   // the list's lines end in a carriage return
            EngineHost.Step();

            // Choosing the item copies its text to the shared label without the carriage return,
            // closes the scroll view and enables the state and zip inputs while hiding their
            // disabled covers.
            item.OnChange();
            UIRegistration registration = UIRegistration.Instance();
            Assert.Equal("United States of America", shared.text);
            Assert.False(list.activeSelf);
            Assert.True(registration.Zip.enabled && registration.State.enabled);
            Assert.False(registration.StateDisabled.activeSelf || registration.ZipDisabled.activeSelf);
        }
        finally { service.Stop(); }
    }

    [Fact]
    public void Job36_UIDebugState_Hold5SecondsTogglesDebugElements()
    {
        UIDebugState logo = Add<UIDebugState>("UI Root/Logo");
        logo.DebugElements = new[] { Hidden("UI Root/DebugA"), Hidden("UI Root/DebugB") };

        // Holding for 4.9 s leaves the elements hidden. After a total of 5.1 s the release leaves
        // them shown, and a second hold of 5.1 s hides them again.
        logo.OnPress();
        EngineHost.StepSeconds(4.9f);
        Assert.False(logo.DebugElements[0].activeSelf);
        EngineHost.StepSeconds(0.2f);
        logo.OnRelease();
        Assert.True(logo.DebugElements.All(e => e.activeSelf));

        logo.OnPress();
        EngineHost.StepSeconds(5.1f);
        logo.OnRelease();
        Assert.DoesNotContain(logo.DebugElements, e => e.activeSelf);
    }

    [Fact]
    public void Job36_UIStatusRotateForever_Turns200DegreesASecond()
    {
        UIStatusRotateForever spinner = Add<UIStatusRotateForever>("UI Root/Spinner");
        EngineHost.StepSeconds(1f);
        // Adding 360 before the modulo accepts the angle whichever sign it is reported with.
        Assert.Equal(200f, (spinner.transform.localEulerAngles.z + 360f) % 360f, 2);
    }

    [Fact]
    public void Job36_ButtonSwitchColor_HighlightsOnPressHoverSelectUnlessGreyedOut()
    {
        ButtonSwitchColor button = Add<ButtonSwitchColor>("UI Root/Practice", typeof(UIButton));
        UISprite image = Add<UISprite>("UI Root/Practice/Image");
        UISprite highlight = button.buttonImage;

        // The click is handled and leaves the highlight clear. Hover lights it white, select
        // clears it, and deselect lights it again.
        Assert.True(EngineHost.Click(button.gameObject));
        Assert.Equal(Color.clear, highlight.color);
        button.gameObject.SendMessage("OnHover", true);
        Assert.Equal(Color.white, highlight.color);
        button.gameObject.SendMessage("OnSelect", true);
        Assert.Equal(Color.clear, highlight.color);
        button.gameObject.SendMessage("OnSelect", false);
        Assert.Equal(Color.white, highlight.color);

        button.SetIsGrayedOut(true);
        // 0.4 s lets the grey-out colour change reach the image before it is checked.
        EngineHost.StepSeconds(0.4f);
        Assert.Equal(Color.grey, image.color);
        button.gameObject.SendMessage("OnPress", false);
        Assert.Equal(Color.white, highlight.color);
        button.SetIsGrayedOut(false);
        EngineHost.StepSeconds(0.4f);
        Assert.Equal(Color.white, image.color);
    }

    [Fact]
    public void Job36_TurnOnObject_ButtonShowsPanel()
    {
        TurnOnObject panel = Add<TurnOnObject>("UI Root/Panel");
        panel.gameObject.SetActive(false);
        UIButton open = Add<UIButton>("UI Root/Open");
        // The delegate resolves TurnOn by name on the panel, so the click activates it.
        open.onClick.Add(new EventDelegate(panel, "TurnOn"));
        EngineHost.Click(open.gameObject);
        Assert.True(panel.gameObject.activeInHierarchy);
    }

    [Fact]
    public void Job36_UIButtonDelegate_ClickRunsTheCallbackSet()
    {
        UIButtonDelegate reset = Add<UIButtonDelegate>("UI Root/Reset");
        int clicks = 0;
        // A click with no callback set is still handled; only the click made while the callback
        // was set counts, so the total is 1.
        Assert.True(EngineHost.Click(reset.gameObject));
        reset.SetCallbackDelegate(() => clicks++);
        EngineHost.Click(reset.gameObject);
        reset.SetCallbackDelegate(null);
        EngineHost.Click(reset.gameObject);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void Job36_UpdateMenuItemName_LabelFollowsPopup()
    {
        UIPopupList menu = Add<UIPopupList>("UI Root/Units");
        menu.items.AddRange(new[] { "Yards", "Meters" });
        UILabel label = Add<UILabel>("UI Root/Units/Label", typeof(UpdateMenuItemName));
        // After one frame the label shows the popup's first item, and it then follows each new
        // value straight away.
        EngineHost.Step();
        Assert.Equal("Yards", label.text);
        menu.value = "Meters";
        Assert.Equal("Meters", label.text);
    }

    [Fact]
    public void Job39_DebugConnectionScreenThree_FirstInstanceSetsItsLabels()
    {
        DebugConnectionScreenThree screen = Add<DebugConnectionScreenThree>("UI Root/Debug");
        Add<DebugConnectionScreenThree>("UI Root/Debug2");
        // Instance() returns the first spawned screen, so its labels receive all three texts.
        DebugConnectionScreenThree.Instance().SetLabelOne("box found");
        DebugConnectionScreenThree.Instance().SetLabelTwo("connected");
        DebugConnectionScreenThree.Instance().SetLabelThree("28");
        Assert.Equal(new[] { "box found", "connected", "28" },
            new[] { screen.debug1label.text, screen.debug2label.text, screen.debug3label.text });
    }

    [Fact]
    public void Job39_DebugUtilsCore_OneInstanceSurvivesSceneReload()
    {
        // Loading "Main" spawns a second DebugUtilsCore; after two frames only the first one
        // remains in the scene.
        EngineHost.RegisterScene("Main", () => EngineHost.Spawn("DebugUtils", typeof(DebugUtilsCore)));
        DebugUtilsCore first = Add<DebugUtilsCore>("DebugUtils");
        Application.LoadLevel("Main");
        EngineHost.Step(2);
        Assert.Equal(new[] { first }, EngineHost.SceneObjects().Select(g => g.GetComponent<DebugUtilsCore>()).Where(c => c != null));
    }

    [Fact]
    public void Job39_ClearSingletons_LetsTheNextInspectorTakeOver()
    {
        Add<DeviceEmulatorInspector>("DeviceEmulatorInspector");
        // Clearing drops the registered instance so the next one spawned becomes the singleton
        // after a frame. The != null check uses Unity's overloaded comparison, so a destroyed
        // component would fail it.
        MonoSingletonUtility.ClearSingletons();
        DeviceEmulatorInspector next = Add<DeviceEmulatorInspector>("DeviceEmulatorInspector");
        EngineHost.Step();
        Assert.True(next != null);
        Assert.Same(next, MonoSingleton<DeviceEmulatorInspector>.Singleton);
    }
}
