/*
 * Checks the player's movement, aiming, firing cadence, reloading and damage in both scene
 * variants: each theory runs once with the basic player and once with the advanced one. The tests
 * drive input through Scene's helpers, step 0.02 s frames, and judge the results from positions,
 * UI state and counts of printed lines.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
    static bool Reloading => Find("Reload Text").activeSelf;
    static float Angle(Vector3 v) => Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

    [Theory, InlineData(false), InlineData(true)]
    public void MovesMoveSpeedUnitsASecondAndNoFasterOnADiagonal(bool advance)
    {
        Load(advance);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Run(1);
        // This expects 8 units per second along the diagonal: 8 / √2 ≈ 5.657 on each axis after 50
        // frames.
        Near(new Vector3(5.657f, 5.657f, 0), At("Player"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void TurnsTowardTheMouseAndShootsAlongTheTrueAim(bool advance)
    {
        Load(advance);
        Chapter1.Set(Player, "rotationOffset", 90f);
        // This is the top centre of the screen, which with the camera at (0, 0) maps to (0, 5),
        // straight up from the player.
        Input.mousePosition = new Vector3(960, 1080, 0);
        Press("Fire1");
        // The turn adds the 90-degree offset (90 + 90 = 180, facing -x), while the bullets fly
        // within 25 degrees of the true 90.
        Near(new Vector3(-1, 0, 0), Find("Player").transform.rotation * Vector3.right);
        Engine.Frame(0.02f);
        Assert.All(All("Bullet(Clone)"), b => Assert.InRange(Angle(b.transform.position), 65f, 115f));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void FiresAVolleyAtMostOnceInShootDelay(bool advance)
    {
        Load(advance);
        Press("Fire1");
        Assert.InRange(All("Bullet(Clone)").Length, 5, 8);
        Assert.Equal(1, Count("Animator trigger: Shoot"));
        Assert.Equal(1, Count("Sound: shoot"));
        Run(1.1f);
        // A press 1.12 s after the first volley is refused; one at 1.24 s is accepted.
        Press("Fire1");
        Assert.Equal(1, Count("Animator trigger: Shoot"));
        Run(0.1f);
        Press("Fire1");
        Assert.Equal(2, Count("Animator trigger: Shoot"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void ReloadsAfterTheLastShotAndCannotShootMeanwhile(bool advance)
    {
        Load(advance);
        Run(0.02f);
        Assert.False(Reloading);
        for (int shot = 0; shot < 6; shot++)
        {
            Press("Fire1");
            Run(1.2f);
        }
        Assert.True(Reloading);
        Assert.Equal(1, Count("Sound: reload"));
        Press("Fire1");
        Assert.Equal(6, Count("Animator trigger: Shoot"));
        Run(1.8f);
        Assert.False(Reloading);
        Press("Fire1");
        Assert.Equal(7, Count("Animator trigger: Shoot"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void FireWithAnEmptyMagazineReloadsInsteadOfShooting(bool advance)
    {
        Load(advance);
        Chapter1.Set(Player, "maxAmmo", 0);
        Press("Fire1");
        Assert.True(Reloading);
        Assert.Equal(0, Count("Animator trigger: Shoot"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void LosesHealthOnAnEnemysContactAndAtZeroStartsTheLevelOver(bool advance)
    {
        Load(advance);
        Run(2.7f);
        Assert.Equal(80, Health);
        var player = Find("Player");
        if (advance) player.GetComponent<HotlinePlayerAdvance>().TakeDamage(60);
        else player.GetComponent<HotlinePlayer>().TakeDamage(60);
        // The basic player shows the damage at once; the advanced one shows it only after a frame.
        Assert.Equal(advance ? 80 : 20, Health);
        Run(0.02f);
        Assert.Equal(20, Health);
        Assert.Equal(0, Count("Player died"));
        Run(0.4f);
        // Destroyed objects compare equal to null; the scene has reloaded with full health and
        // both enemies.
        Assert.True(player == null);
        Assert.Equal(1, Count("Player died"));
        Assert.Equal(100, Health);
        Assert.Equal(2, All("Enemy").Length);
    }
}
