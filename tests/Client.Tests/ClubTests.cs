/*
 * Tests the golf club collection, the club screen that lists it, and the in-game club pop-ups. The
 * constructor clears ClubManager's static instance so each test starts from the default set of
 * fourteen clubs. ClubScreen builds the club screen with a fresh row template; Rows reads the
 * visible rows from the scene; Shown renders a row as its name and its type-and-name label, joined
 * by a bar; AddClub drives the add panel. Picker builds the HUD and pause pop-ups as a linked
 * pair, after optionally queuing a membership answer that allows club compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DalviRel.Security;
using DalviRel.Security.Win;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ClubTests : WorldTest
{
    public ClubTests()
    {
        // ClubManager is a plain static singleton (first commit): a fresh world starts a fresh collection.
        typeof(ClubManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    // The Profile scene's club screen: header, add and edit panels, and the row every row is copied from.
    static ClubUIManager ClubScreen()
    {
        ClubUIManager ui = null;
        EngineHost.BuildScene(() =>
        {
            ui = EngineHost.Spawn("UI Root/Clubs", typeof(ClubUIManager)).GetComponent<ClubUIManager>();
            // The screen's own template is destroyed and a new one spawned with a sprite and a row
            // manager. Rows are copied from the template, so every row has the same parts.
            Object.DestroyImmediate(ui.rowTemplate.gameObject);
            ui.rowTemplate = EngineHost.Spawn("UI Root/Clubs/Row", typeof(UISprite), typeof(ClubRow_Manager)).GetComponent<ClubRow_Manager>();
            // The template's edit panel is moved under the screen itself.
            ui.rowTemplate.editPanel.transform.parent = ui.transform;
            ClubIconUIManager icon = ui.rowTemplate.clubRowFilled.clubIcon;
            // The icon buttons get colliders so that EngineHost.Click can hit them.
            icon.addClubToBagButton.gameObject.AddComponent<BoxCollider>();
            icon.removeClubFromBagButton.gameObject.AddComponent<BoxCollider>();
        });
        EngineHost.Step();
        return ui;
    }

    /// <summary>
    /// Rows come in scene order; only active objects named with the Row_ prefix count, so hidden
    /// rows are ignored.
    /// </summary>
    static List<ClubRow_Manager> Rows() => EngineHost.SceneObjects()
        .Where(g => g.activeInHierarchy && g.name.StartsWith("Row_")).Select(g => g.GetComponent<ClubRow_Manager>()).ToList();

    /// <summary>
    /// An empty row renders as the empty string, and a filled one as name, bar, type label; for
    /// example "7 IRON|07 Iron".
    /// </summary>
    static string Shown(ClubRow_Manager row) => row.clubRowFilled.gameObject.activeSelf
        ? row.clubRowFilled.nameLabel.text + "|" + row.clubRowFilled.clubIcon.clubTypeAndName.text : "";

    /// <summary>
    /// Single fails the test if no row, or more than one row, begins with that name.
    /// </summary>
    static ClubRow_Manager Row(string name) => Rows().Single(r => Shown(r).StartsWith(name + "|"));

    static void AddClub(ClubAddPanel panel, string type, string number, string name)
    {
        // A null type leaves the type the panel opened on.
        if (type != null) panel.typeList.value = type;
        // The number must be one of the panel's choices. Wedges offer an empty entry, so "" passes
        // for them.
        Assert.Contains(number, panel.numberList.items);   // the choices the panel offers
        panel.numberList.value = number;
        panel.nameInput.value = name;
        panel.Submit();
        // One frame lets the screen rebuild its rows after the submit.
        EngineHost.Step();
    }

    [Fact]
    public void Job23_Clubs_AddEditDeleteEquip()
    {
        ClubUIManager ui = ClubScreen();
        Assert.Equal(14, Rows().Count);
        // The default first row is the driver; its type label begins with a space where a number
        // would go.
        Assert.Equal("DRIVER| Driver", Shown(Rows()[0]));
        Assert.Equal("7 IRON|07 Iron", Shown(Rows()[7]));

        ClubRow_Manager putter = Row("PUTTER");
        putter.ActivateClubTypeIconSlide();
        // Sliding the icon out and unequipping the putter clears its equipped flag and shows the
        // add-to-bag button.
        putter.UnEquipClub();
        Assert.False(ClubManager.instance.GetClub("PUTTER").isEquipped);
        Assert.True(putter.clubRowFilled.clubIcon.addClubToBagButton.gameObject.activeSelf);

        ui.SwapToMyBagScreen();
        EngineHost.Step();
        List<ClubRow_Manager> bag = Rows();
        Assert.Equal(14, bag.Count);
        // The bag screen lists the thirteen equipped clubs plus one empty row at the end for
        // adding.
        Assert.Equal("", Shown(bag[13]));
        Assert.True(EngineHost.Click(bag[0].gameObject));
        EngineHost.Step();
        // Clicking a bag row highlights its name in white; a second click turns both labels back
        // to black.
        Assert.Equal(Color.white, bag[0].clubRowFilled.nameLabel.color);
        EngineHost.Click(bag[0].gameObject);
        EngineHost.Step();
        Assert.Equal(Color.black, bag[0].clubRowFilled.nameLabel.color);
        Assert.Equal(Color.black, bag[0].clubRowFilled.clubIcon.clubTypeAndName.color);

        // Clicking the empty row slides the add panel in, and half a second finishes the slide.
        Assert.True(EngineHost.Click(bag[13].gameObject));
        EngineHost.StepSeconds(0.5f);
        Assert.True(ui.addPanel.GetComponent<SlideInAndOut>().isVisible);
        AddClub(ui.addPanel, "IRON", "7", "");
        Assert.Equal(15, Rows().Count);
        // An empty name falls back to the type label, so IRON 7 becomes "7 Iron", added as the
        // fifteenth row.
        Assert.Equal("7 Iron|7 Iron", Shown(Rows()[14]));

        ClubRow_Manager added = Row("7 Iron");
        added.RequestEditClubPanel();
        EngineHost.StepSeconds(0.5f);
        ClubEditPanel edit = added.editPanel;
        Assert.Equal("7", edit.numberList.value);
        edit.typeList.value = "WOOD";
        // Changing the type resets the number list, here from 7 to 3.
        Assert.Equal("3", edit.numberList.value);
        edit.Submit();
        // Submitting keeps the name and changes only the type label and the stored type.
        Assert.Equal("7 Iron|3 Wood", Shown(added));
        Assert.Equal(Club.CLUB_TYPE.WOOD, ClubManager.instance.GetClub("7 Iron").type.asType);

        edit.DeleteClub();
        EngineHost.Step();
        Assert.Equal(14, Rows().Count);
        // Deleting removes both the row and the club, which leaves fourteen again.
        Assert.Null(ClubManager.instance.GetClub("7 Iron"));

        Row("PUTTER").EquipClub();
        // Equipping the putter brings the bag count back to fourteen.
        Assert.Equal(14, ClubManager.instance.clubsInBag);

        // A bag row that showed a club and is then emptied asks for the add panel.
        ui.SwapToMyBagScreen();
        // The add panel is slid out first, so its becoming visible again is caused by the click on
        // the emptied row.
        ui.addPanel.GetComponent<SlideInAndOut>().SlideOut();
        EngineHost.StepSeconds(0.5f);
        Assert.False(ui.addPanel.GetComponent<SlideInAndOut>().isVisible);
        // A bag row that is emptied while showing a club reacts to a click like the empty row.
        Rows()[0].SetStateEmpty();
        EngineHost.Click(Rows()[0].gameObject);
        EngineHost.StepSeconds(0.5f);
        Assert.True(ui.addPanel.GetComponent<SlideInAndOut>().isVisible);
    }

    [Theory]
    [InlineData("WOOD", "5", "MY WOOD", "MY WOOD")]
    [InlineData(null, "7", "", "7 Iron")]       // the type the panel opens on
    [InlineData("WEDGE", "", "", "Wedge")]      // wedges carry no number
    [InlineData("IRON", "7", "7 IRON", null)]   // the name is taken
    [InlineData("IRON", "", "MY IRON", null)]   // no number chosen
    public void AddPanel_NamesAndRefusals(string type, string number, string name, string added)
    {
        ClubUIManager ui = ClubScreen();
        ui.RequestAddClubPanel();
        EngineHost.StepSeconds(0.5f);
        AddClub(ui.addPanel, type, number, name);
        // A refused club leaves the collection at fourteen; an accepted one makes fifteen and
        // becomes the last row.
        Assert.Equal(added == null ? 14 : 15, ClubManager.instance.GetAllClubs().Count);
        if (added != null)
        {
            Assert.Equal(added, Rows().Last().clubRowFilled.nameLabel.text);
        }
    }

    [Fact]
    public void ClubManager_BagAndNameRules()
    {
        ClubManager clubs = ClubManager.instance;
        Assert.Equal(14, clubs.clubsInBag);
        // Names are compared exactly: "7 IRON" already exists, but "7 Iron" is free.
        Assert.False(clubs.IsClubValid("7 IRON"));
        Assert.True(clubs.IsClubValid("7 Iron"));
        // A club whose name exists already is refused.
        Assert.False(clubs.AddClubToCollection(new Club("PUTTER", "Putter", "")));

        Club driver = clubs.GetClub("DRIVER");
        Club renamed = new Club("BIG DOG", "Driver", "1");
        // Editing replaces the club object in place: the new one keeps the old one's equipped flag
        // and its index in both lists, and the old name stops resolving.
        clubs.EditClub(driver, renamed);
        Assert.True(renamed.isEquipped);
        Assert.Same(renamed, clubs.GetAllClubs()[0]);
        Assert.Same(renamed, clubs.GetEquippedClubs()[0]);
        Assert.Null(clubs.GetClub("DRIVER"));

        clubs.DeleteClub(renamed);
        // Deleting an equipped club lowers both the bag count and the collection, from 14 to 13.
        Assert.Equal(13, clubs.clubsInBag);
        Assert.Equal(13, clubs.GetAllClubs().Count);
        Club putter = clubs.GetClub("PUTTER");
        // Removing from the bag clears the flag but keeps the club in the collection, so only the
        // bag count drops to 12.
        clubs.RemoveFromBag(putter);
        Assert.False(putter.isEquipped);
        Assert.Equal(12, clubs.clubsInBag);
    }

    // The game scene's two club pop-ups (HUD and pause menu) beside the Main scene's device part; paid: the MMS
    // server answers a record with club compare.
    static ClubPopUp[] Picker(bool paid)
    {
        if (paid)
        {
            MMSData record = new MMSData { MembershipName = "Gold", MembershipExpireDate = DateTime.Today.AddDays(30) };
            int bit = (int)FeatureFlags.CLUB_COMPARE_OVERALL;
            // Feature flags are packed eight to a byte, low bit first: a flag value of 10 would
            // set bit 2 of byte 1, the mask 4.
            record.FeatureFlags[bit / 8] |= (byte)(1 << (bit % 8));
            // The answer is queued before the scene is built, so the membership check started by
            // the service gets it.
            MmsServer.AnswerForTest(record);
        }
        ClubPopUp a = null, b = null;
        EngineHost.BuildScene(() =>
        {
            EngineHost.Spawn("UI Root", typeof(UIRoot));
            EngineHost.Spawn("DeviceEmulatorInspector", typeof(DeviceEmulatorInspector));
            EngineHost.Spawn("SecurityWrapperService", typeof(Security.SecurityWrapperService));
            EngineHost.Spawn("UIData", typeof(UIData));
            EngineHost.Spawn("UI Root/HUD/ClubCompareButton", typeof(UIButton));
            a = PopUp("UI Root/HUD/ClubPopUp");
            b = PopUp("UI Root/Pause/ClubPopUp");
            // Each pop-up gets the other as its sibling, so a choice in one shows up in the other.
            a.sibling = b;
            b.sibling = a;
        });
        // Two check intervals plus a margin let the membership answer and then the licence result
        // arrive before the test acts.
        EngineHost.StepSeconds(2 * SecurityWrapper.CheckSeconds + 0.1f);
        return new[] { a, b };
    }

    static ClubPopUp PopUp(string path)
    {
        ClubPopUp p = EngineHost.Spawn(path, typeof(ClubPopUp)).GetComponent<ClubPopUp>();
        // The sibling and the selected-club object spawned with the pop-up are destroyed so that
        // Picker can link the two built pop-ups to each other.
        Object.DestroyImmediate(p.sibling.gameObject);
        Object.DestroyImmediate(p.currentSelectedClub.gameObject);
        p.currentSelectedClub = null;
        p.errorPanel.SetActive(false);
        ButtonImageToggle Button(string name, string label, Club.CLUB_TYPE type)
        {
            ButtonImageToggle button = EngineHost.Spawn(path + "/popUpPanel/" + name, typeof(ButtonImageToggle)).GetComponent<ButtonImageToggle>();
            button.buttonText.text = label;
            button.clubType = type;
            return button;
        }
        ButtonImageToggle[] clubs = { Button("DRIVER", "DRIVER", Club.CLUB_TYPE.DRIVER), Button("7 IRON", "7 IRON", Club.CLUB_TYPE.IRON),
            Button("PUTTER", "PUTTER", Club.CLUB_TYPE.PUTTER) };
        // Four compare buttons start with no club type and no label; they are filled as
        // comparisons are added.
        p.compareClubButtons = Enumerable.Range(1, 4).Select(i => Button("Compare" + i, "", Club.CLUB_TYPE.NONE)).ToArray();
        // The three club buttons come first, then the compare buttons, so buttons[1] is 7 IRON and
        // buttons[3] to [6] are the compare slots.
        p.buttons = clubs.Concat(p.compareClubButtons).ToArray();
        return p;
    }

    static void Pick(ClubPopUp popUp, ButtonImageToggle button)
    {
        // The panel is switched on so the click can land on its button.
        popUp.popUpPanel.SetActive(true);
        Assert.True(EngineHost.Click(button.gameObject));
        EngineHost.Step();
    }

    [Fact]
    public void Job34_ClubPicker_SelectDotsAndCompareNeedsMembership()
    {
        ClubPopUp[] p = Picker(false);
        Assert.Equal("DRIVER", p[1].currentClubLabel.text);
        Pick(p[0], p[0].buttons[1]);
        // Picking a club closes the picker's panel, and the sibling's label and club icon follow
        // the choice.
        Assert.False(p[0].popUpPanel.activeSelf);
        Assert.Equal("7 IRON", p[1].currentClubLabel.text);
        Assert.True(p[1].clubIron.activeSelf);
        // The dots mark the chosen club green and the others white; the putter has no dot.
        Assert.Equal(new[] { "white-dot", "green-dot" }, p[1].buttons.Take(2).Select(b => b.clubColorDot.spriteName));
        Assert.False(p[1].buttons[2].clubColorDot.gameObject.activeSelf);

        p[0].ClubCompare();
        // Without the compare flag, comparing opens the upgrade window and adds no compare button.
        Assert.True(MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Ui.Root.activeSelf);
        Assert.False(p[0].compareClubButtons[0].gameObject.activeSelf);
    }

    [Fact]
    public void ClubCompare_NumbersEntriesUntilFull()
    {
        ClubPopUp[] p = Picker(true);
        p[0].ClubCompare();
        p[0].ClubCompare();
        Pick(p[0], p[0].compareClubButtons[1]);
        // Two compares from the driver make DRIVER #1 and #2, and picking the second slot selects
        // DRIVER #2 in both pop-ups.
        Assert.Equal("DRIVER #2", p[1].currentClubLabel.text);
        Assert.True(p[1].clubWood.activeSelf);
        p[0].ClubCompare();   // counted from the club it compares
        Pick(p[0], p[0].buttons[1]);
        p[0].ClubCompare();
        // The entry number counts per base club: DRIVER #2 gives DRIVER #3, and the first 7 IRON
        // entry is #1.
        Assert.Equal(new[] { "DRIVER #1", "DRIVER #2", "DRIVER #3", "7 IRON #1" }, p[1].compareClubButtons.Select(b => b.buttonText.text));
        Assert.False(p[0].errorPanel.activeSelf);

        p[0].ClubCompare();
        // A fifth compare finds all four slots used and shows the error panel, not the upgrade
        // window.
        Assert.True(p[0].errorPanel.activeSelf);
        Assert.Equal("You have reached the maximum number of comparison clubs for this session.", p[0].errorLabel.text);
        Assert.False(MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Ui.Root.activeSelf);
    }
}
