/*
 * Drives the example's Croqui scene through Example.Run commands and checks the lines that
 * "mostra" prints: menu flags, spawned item clones and their panels, painted tilemap cells with
 * anchors, camera zoom, saving, quitting and scene changes. The constructor calls Example.Start,
 * which reloads Croqui and so destroys every object left by the test before. Parallel runs are
 * turned off because Host, Input and the list of all objects are static and shared by every test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's scenes afresh and drives them with its commands.
public abstract class SceneTest {
    protected SceneTest() { Example.Start(); }

    // Runs the commands, each printing nothing, then returns what "mostra" prints.
    protected static string Run(params string[] commands) {
        // Run turns a handler's exception into a printed error line, so expecting the empty string
        // is what makes a failing command fail the test at that command.
        foreach (string c in commands) Assert.Equal("", Example.Run(c));
        return Example.Run("mostra");
    }

    // The shown line of the object at path, or null.
    protected static string Line(string shown, string path) => shown.Split('\n').FirstOrDefault(l => l.StartsWith(path + " "));
}

public class CroquiTests : SceneTest {
    /// <summary>
    /// Instantiate adds "(Clone)" to the prefab's name; the tests expect the copy under
    /// CroquiManager.
    /// </summary>
    const string Item = "CroquiManager/ItemSpawn(Clone)";

    /// <summary>
    /// Takes the text after "cells:", with cells sorted by x then y; a map with no cells gives "".
    /// </summary>
    static string Cells(string shown, string map) => Line(shown, map).Split("cells:")[1].Trim();

    [Fact]
    public void BottomMenusOpenOneAtATime() {
        foreach (string menu in new[] { "Placas", "Pistas", "Cruz", "Veiculos" }) {
            string shown = Run("clique AbrirPainel" + menu);
            foreach (string other in new[] { "Placas", "Pistas", "Cruz", "Veiculos" })
                Assert.EndsWith("flip=" + (other == menu), Line(shown, "Menu" + other));
        }
        // After the loop MenuVeiculos is the open one, so clicking it again closes it.
        Assert.EndsWith("flip=False", Line(Run("clique AbrirPainelVeiculos"), "MenuVeiculos"));
    }

    [Fact]
    public void SideMenusSlideInThenOut() {
        Assert.EndsWith("slide=True", Line(Run("clique SlideEdit"), "SlideEdit"));
        // State carries across Run calls: SlideEdit is in from the first click, so this click
        // slides it out.
        string shown = Run("clique SlideEdit", "clique SlideConfig");
        Assert.EndsWith("slide=False", Line(shown, "SlideEdit"));
        Assert.EndsWith("slide=True", Line(shown, "SlideConfig"));
    }

    [Fact]
    public void PickingAnItemSpawnsItClosingPanelsAndMenus() {
        string shown = Run("clique QualItem bike", "clique AbrirPainelVeiculos", "clique QualItem carrolat");
        Assert.EndsWith("flip=False", Line(shown, "MenuVeiculos"));
        // Two items exist but only one "Display" line is expected, since Show lists only active
        // objects and just one panel is open.
        Assert.Single(shown.Split('\n'), l => l.StartsWith(Item + "/Display "));
        Assert.Contains("sprite=bike flipX=False box(0.00, 0.00, -0.30)", shown);
        Assert.Contains("sprite=carrolat flipX=False box(0.00, 0.00, -0.30)", shown);
    }

    [Fact]
    public void AxisGetsTwoCapsulesAsACross() {
        string shown = Run("clique QualItem axis", "clique Btn_OK", "toque2 665 360");
        Assert.EndsWith("capsule r=0.1 direction=1 capsule r=0.1 direction=0", Line(shown, Item + "/ItemDraw"));
        Assert.NotNull(Line(shown, Item + "/Display"));
    }

    [Fact]
    public void DragPaintsRoadsAndCrossings() {
        // At z 0 the default camera maps screen x to (2x/1280 − 1) × 10.26 and y to (2y/720 − 1) ×
        // 5.77: 650 and 800 give x 0.16 and 2.57, cells 0 to 2 on row 0 (y 380 gives 0.32); the
        // vertical drag at x 2.24 runs from y 2.24 to 3.21, and the crossing drag at y −2.57 from
        // x −0.64 to 0.16.
        string shown = Run("clique QualItem pista1", "arrasta 650 380 800 380", "arrasta 780 500 780 560",
            "clique QualItem cruzamento", "arrasta 600 200 650 200");
        Assert.Equal("0,0=pista1 1,0=pista1 2,0=pista1", Cells(shown, "tmapH"));
        Assert.Equal("2,2=pista1 2,3=pista1", Cells(shown, "tmapV"));
        Assert.Equal("-1,-3=cruzamento 0,-3=cruzamento", Cells(shown, "tmapCruz"));
    }

    [Fact]
    public void ExtraLanesReserveTheCellsAbove() {
        string shown = Run("clique QualItem pista2", "arrasta 650 380 700 380", "clique QualItem pista3", "arrasta 650 100 700 100");
        // Screen y 100 maps to about −4.17, row −5; each drag stays in cell x 0, as 700 maps to
        // 0.96.
        Assert.Equal("0,-5=pista3@0.5,1.5 0,-4=branco 0,-3=branco 0,0=pista2@0.5,1 0,1=branco", Cells(shown, "tmapH"));
    }

    [Fact]
    public void DrawingSpeedIsNormalisedToFieldOfView60() {
        Assert.Equal("", Cells(Run("clique QualItem pista1", "arrasta 650 380 800 380 4", "arrasta 650 380 800 380 10"), "tmapH"));
        Camera.main.fieldOfView = 30;
        Assert.Equal("0,0=pista1", Cells(Run("arrasta 650 380 700 380 4"), "tmapH"));
    }

    [Fact]
    public void DrawingStaysWithinCells20() {
        Camera.main.fieldOfView = 120;
        // At field of view 120 the x scale is 30.79: screen x 1035 maps to 19.0 and 1118 to 23.0,
        // yet only cells 19 and 20 are expected.
        Assert.Equal("19,0=pista1 20,0=pista1", Cells(Run("clique QualItem pista1", "arrasta 1035 370 1118 370 14"), "tmapH"));
    }

    [Fact]
    public void PaintedCellsAndOpenMenusPaintNothing() {
        string shown = Run("clique QualItem pista1", "arrasta 650 380 700 380", "clique QualItem pista3", "arrasta 650 380 700 380",
            "clique AbrirPainelPistas", "arrasta 650 200 800 200");
        Assert.Equal("0,0=pista1", Cells(shown, "tmapH"));
        Assert.Equal("", Cells(shown, "tmapV") + Cells(shown, "tmapCruz"));
    }

    [Fact]
    public void TextItemGetsItsBox() {
        Assert.EndsWith("text=\"Texto\" box(0.00, 0.00, -0.30) (5.00, 2.00, 0.20)",
            Line(Run("clique CriarTexto"), "CroquiManager/ItemSpawnText(Clone)/ItemDraw"));
    }

    [Fact]
    public void DoubleTapOpensTheItemPanel() {
        // Screen x 700 maps to world x 0.96 at the default zoom and is expected to miss the item;
        // the screen centre 640,360 maps to 0,0.
        Assert.Null(Line(Run("clique QualItem bike", "clique Btn_OK", "toque2 700 360"), Item + "/Display"));
        Assert.NotNull(Line(Run("toque2 640 360"), Item + "/Display"));
    }

    [Fact]
    public void ItemPanelRotatesScalesMovesFlipsClosesAndCancels() {
        string shown = Run("clique QualItem bike", "valor SliderRotation 90", "valor SliderScale 2", "quadros 60",
            "clique FlipX", "arrasta 640 360 740 360", "clique Btn_OK");
        Assert.StartsWith(Item + "/ItemDraw (1.00, 0.00, 0.00) rotation=90 scale=(2.00, 2.00, 1.00) sprite=bike flipX=True", Line(shown, Item + "/ItemDraw"));
        Assert.Null(Line(shown, Item + "/Display"));
        Run("arrasta 740 360 840 360", "clique QualItem motolat");
        // The counter is set by hand so that the check after Cancel shows it is reset to 0.
        Camera.main.GetComponent<moveitem>().contadordeV = 1;
        shown = Run("clique Btn_Cancel");
        Assert.StartsWith(Item + "/ItemDraw (1.00, 0.00, 0.00)", Line(shown, Item + "/ItemDraw"));
        Assert.DoesNotContain("motolat flipX", shown);
        Assert.Equal(0, Camera.main.GetComponent<moveitem>().contadordeV);
    }

    [Fact]
    public void PinchZoomsAndPansTheCamera() {
        // Fingers closing from 400 to 200 pixels apart are expected to raise the field of view to
        // about 75.75 and to move the camera below x −1.
        Run("pinca 400 200");
        Assert.Equal(75.75, Camera.main.fieldOfView, 1);
        Assert.True(Camera.main.transform.position.x < -1);
        Run("pinca 200 400", "pinca 400 390");
        Assert.Equal(58.49, Camera.main.fieldOfView, 1);
    }

    [Fact]
    public void LaneLabelCutsTheValueToFourCharacters() {
        // 1.2345 is cut to the four characters "1.23"; 2 stays "2".
        Assert.EndsWith("text=\"1.23\"", Line(Run("valor sliderFaixa 1.2345"), "LabelFaixa"));
        Assert.EndsWith("text=\"2\"", Line(Run("valor sliderFaixa 2"), "LabelFaixa"));
    }

    [Fact]
    public void EraseAllEmptiesTheMapsButKeepsItems() {
        string shown = Run("clique QualItem pista1", "arrasta 650 380 700 380", "clique QualItem cruzamento", "arrasta 650 200 700 200",
            "clique QualItem bike", "clique ApagarTudo");
        Assert.Equal("", Cells(shown, "tmapH") + Cells(shown, "tmapCruz"));
        Assert.NotNull(Line(shown, Item));
    }

    [Fact]
    public void SaveWritesTheSketchNamedByTime() {
        // The name holds the current minute, which can change during the save, so both the name
        // from before and the one from after are tried.
        static string Named() => "Croqui_" + DateTime.Now.ToShortTimeString().Replace(":", "-") + ".png";
        string before = Named();
        Run("clique SalvarCroqui");
        string file = File.Exists(before) ? before : Named();
        Assert.True(File.Exists(file));
        File.Delete(file);
    }

    [Fact]
    public void QuitEndsTheProgram() {
        // Click runs no frame once Host.quit is set.
        Run("clique Sair");
        Assert.True(Host.quit);
    }

    [Fact]
    public void SceneChangesBothWays() {
        // CarregaCena takes a string, so Click passes the word itself; loading Silhueta destroys
        // every Croqui object, tmapH included.
        string shown = Run("clique CarregaCena Silhueta");
        Assert.NotNull(Line(shown, "Silhuetas"));
        Assert.Null(Line(shown, "tmapH"));
        Assert.NotNull(Line(Run("clique CarregaCena Croqui"), "tmapH"));
    }
}
