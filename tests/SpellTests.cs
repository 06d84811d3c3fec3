/*
 * Drives the spell system in the advance-mode scene by pressing F, stepping time with Run and
 * reading health, the mana slider, the spell icon and logged "Spell:" lines. The tests cover three
 * cases: the default heal, exort, orbs cycle with its mana use; a zero cost set through
 * Chapter1.Set to check the cooldown and the wrap back to heal; and a cost too high to pay, which
 * checks the hint.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellTests : Scene
{
    /// <summary>
    /// Null while the icon object is inactive, so a test can assert that nothing was cast.
    /// </summary>
    static string Icon => Find("Spell Icon").activeSelf ? Find("Spell Icon").GetComponent<Image>().sprite.name : null;

    [Fact]
    public void CastsHealExortAndOrbsInTurnForManaThatRegains()
    {
        Load(advance: true);
        Run(0.02f);
        Find("Player").GetComponent<HotlinePlayerAdvance>().TakeDamage(30);
        Press("F");
        Assert.Equal(100, Health);
        Assert.Equal(50, Slider("Mana Slider"));
        Assert.Equal("heal", Icon);

        Run(0.5f);
        Press("F");
        Near(Vector3.zero, At("Exort(Clone)"));
        Assert.Equal(0, Slider("Mana Slider"));
        Assert.Equal("exort", Icon);
        Run(3);
        Assert.Null(Find("Exort(Clone)"));
        // Mana rose from 0 to 15 over 3 seconds, which is 5 a second.
        Assert.Equal(15, Slider("Mana Slider"));

        Run(6.5f);
        Input.SetAxis("Horizontal", 1);
        Press("F");
        Assert.Equal("orbs", Icon);
        Run(1);
        var orbs = All("Orb(Clone)");
        Assert.Equal(3, orbs.Length);
        // The three orbs are expected 120 degrees apart on a circle of radius 1.5 around the
        // player, within 0.05.
        for (int i = 0; i < 3; i++)
            Near(At("Player") + Quaternion.Euler(0, 0, 91.8f + 120 * i) * Vector3.right * 1.5f, orbs[i].transform.position, 0.05f);
        Run(5.1f);
        Assert.Empty(All("Orb(Clone)"));
    }

    [Fact]
    public void CastsAtMostEveryHalfSecondAndWrapsTheDefaultOrderToHeal()
    {
        Load(advance: true);
        Chapter1.Set(Player, "manaCost", 0f);
        Press("F");
        Run(0.2f);
        // This press comes 0.2 s after the first cast, inside the half-second gap, so the icon
        // stays on heal.
        Press("F");
        Assert.Equal("heal", Icon);
        for (int cast = 0; cast < 3; cast++)
        {
            Run(0.5f);
            Press("F");
        }
        // Casts land at 0, 0.7, 1.2 and 1.7 s, giving heal, exort, orbs, then heal again.
        Assert.Equal(2, Count("Spell: Full Heal!"));
        Assert.Equal(1, Count("Spell: Summon Exort!"));
        Assert.Equal(1, Count("Spell: Summon Orbs!"));
        Assert.Equal("heal", Icon);
    }

    [Fact]
    public void ShowsTheHintUntilTheFirstSpellKeyEvenWhenNoSpellCanBeCast()
    {
        Load(advance: true);
        Chapter1.Set(Player, "manaCost", 1000f);
        Run(0.02f);
        Assert.True(Find("Hint Panel").activeSelf);
        Assert.Equal("Нажми F, чтобы использовать заклинание!", Find("Hint Text").GetComponent<Text>().text);
        Press("F");
        Assert.False(Find("Hint Panel").activeSelf);
        // The hint closes even though no spell line is logged and the icon stays hidden.
        Assert.Equal(0, Count("Spell:"));
        Assert.Null(Icon);
    }
}
