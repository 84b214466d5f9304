/*
 * Drives the Silhueta scene with scripted tap and click commands, then checks the returned text,
 * which has one line per scene object, together with the counters on MainManagerSilhueta. Each
 * test covers one rule: where wound labels and their lines go, how the carousel steps and where it
 * stops, what the weapon buttons do, how undo works, counting per silhouette, and taps that mark
 * nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SilhuetaTests : SceneTest {
    readonly MainManagerSilhueta manager;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test reloads the scene and finds its
    /// manager again.
    /// </summary>
    public SilhuetaTests() {
        Run("clique CarregaCena Silhueta");
        manager = Host.Scene.Select(g => g.GetComponent<MainManagerSilhueta>()).First(m => m != null);
    }

    /// <summary>
    /// Keeps only label lines for one silhouette's diagram clones, in output order; "MF" matches
    /// "Silhuetas/SilhuetaMF/DiagPCdir(Clone)/diagrama ...".
    /// </summary>
    static string[] Labels(string shown, string silhouette) =>
        shown.Split('\n').Where(l => l.StartsWith("Silhuetas/Silhueta" + silhouette + "/Diag") && l.Contains("/diagrama ")).ToArray();

    [Fact]
    public void TapMarksAWoundWithLabelShapeAndLine() {
        // With EntSai at 1 the label reads "Saída"; tests that leave it unchanged get "Entrada".
        manager.EntSai.value = 1;
        string shown = Run("toque 640 400");
        Assert.Equal("Silhuetas/SilhuetaMF/DiagPCdir(Clone)/diagrama (1.00, -3.00, -0.01) text=\"PC-Saída\" line (1.00, -3.00, -0.01) (0.00, 0.56, 0.00)",
            Labels(shown, "MF").Single());
        Assert.StartsWith("Silhuetas/SilhuetaMF/DiagPCdir(Clone)/formato (0.00, 0.56, 0.00)", Line(shown, "Silhuetas/SilhuetaMF/DiagPCdir(Clone)/formato"));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { manager.numLpc, manager.numTotalL, manager.numTotalLS7 });
    }

    [Fact]
    public void CarouselStepsAndLinesFollowTheirLabels() {
        string shown = Run("toque 640 360", "clique NextButton");
        Assert.StartsWith("Silhuetas (-7.00, 0.00, 0.00)", Line(shown, "Silhuetas"));
        // The label moves with the carousel from x 1 to 1 + (-7) = -6, and the line's far end
        // follows the parent to -7.
        Assert.EndsWith("line (-6.00, -3.00, -0.01) (-7.00, 0.00, 0.00)", Labels(shown, "MF").Single());
        Assert.StartsWith("Silhuetas (0.00, 0.00, 0.00)", Line(Run("clique PrevButton"), "Silhuetas"));
    }

    [Fact]
    public void CarouselStopsAtItsEnds() {
        // Three steps of 7 reach -21, so the fourth Next click is ignored; seven Prev clicks stop
        // at 21.
        Assert.StartsWith("Silhuetas (-21.00,", Line(Run("clique NextButton", "clique NextButton", "clique NextButton", "clique NextButton"), "Silhuetas"));
        Assert.StartsWith("Silhuetas (21.00,", Line(Run(Enumerable.Repeat("clique PrevButton", 7).ToArray()), "Silhuetas"));
    }

    [Fact]
    public void WeaponButtonsFadeAndPickTheWound() {
        Assert.EndsWith("alpha=0.4", Line(Run(), "BtnMadeira"));
        string shown = Run("clique ClickArmaBranca", "toque 640 360", "clique ClickMadeira", "toque 640 360", "clique ClickArmadeFogo");
        Assert.Equal(new[] { "alpha=1", "alpha=0.4", "alpha=0.4" },
            new[] { "BtnArmaDeFogo", "BtnArmaBranca", "BtnMadeira" }.Select(b => Line(shown, b).Split(' ').Last()));
        // The white weapon gives PI and the wood gives CC; the firearm is picked last and marks
        // nothing.
        Assert.Equal(new[] { "PI-Entrada", "CC-Entrada" }, Labels(shown, "MF").Select(l => l.Split('"')[1]));
        Assert.Equal(new[] { 0, 1, 1 }, new[] { manager.numLpc, manager.numLpi, manager.numLc });
    }

    [Fact]
    public void UndoRemovesTheNewestWoundAndKeepsCounters() {
        // Undo on a fresh scene must give no output.
        Assert.Equal("", Example.Run("clique UndoLesao"));
        string shown = Run("toque 640 360", "toque 640 360", "clique UndoLesao");
        Assert.Contains("(1.00, -3.00, -0.01)", Labels(shown, "MF").Single());
        // Undo removes the label but does not lower the counter.
        Assert.Equal(2, manager.numTotalLS7);
    }

    [Fact]
    public void LabelsStackAndMoveLeftFromTheEleventh() {
        string shown = Run(Enumerable.Repeat("toque 640 360", 12).ToArray());
        // Labels stack 0.3 apart, so the tenth sits at -3 + 9 × 0.3 = -0.3; from the eleventh on
        // they restart at y -3 in a column at x -3.
        Assert.Equal(new[] { "(1.00, -0.30, -0.01)", "(-3.00, -3.00, -0.01)", "(-3.00, -2.70, -0.01)" },
            Labels(shown, "MF").Skip(9).Select(l => l.Split(' ', 2)[1].Split(" text")[0]));
    }

    [Fact]
    public void EachSilhouetteCountsItsOwnWounds() {
        string shown = Run("toque 640 360", "clique NextButton", "toque 640 360", "clique PrevButton", "toque 640 360");
        Assert.Contains("(8.00, -3.00, -0.01)", Labels(shown, "FF").Single());
        // MF's second label sits only 0.3 above its first, so the FF wound did not advance MF's
        // stack.
        Assert.Contains("(1.00, -2.70, -0.01)", Labels(shown, "MF").Last());
        Assert.Equal(new[] { 1, 2 }, new[] { manager.numTotalLS1, manager.numTotalLS7 });
    }

    [Fact]
    public void TapsWithoutAHitOrWithThePanelDisabledMarkNothing() {
        // A tap at x 1000 hits nothing; with RotDirPainelSil disabled, the centre tap marks
        // nothing either.
        Run("toque 1000 360");
        manager.GetComponent<RotDirPainelSil>().enabled = false;
        Assert.Empty(Labels(Run("toque 640 360"), "MF"));
        Assert.Equal(0, manager.numTotalL);
    }
}
