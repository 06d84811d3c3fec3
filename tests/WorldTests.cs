/*
 * Checks bullets, the enemy, the camera, falling objects and the restart button in the chapter
 * scene. Each test places objects by hand, steps time with Run, and asserts positions, destruction
 * and logged messages. Shot fires bullets from chosen spots, and Chapter1.Set overwrites private
 * fields to change behaviour before time runs.
 */
using UnityEngine;
using Xunit;

public class WorldTests : Scene
{
    /// <summary>
    /// Clones the scene's "Bullet" at from and sets its direction through Initialize. The clone is
    /// returned so a test can check for destruction with == null.
    /// </summary>
    static GameObject Shot(Vector3 from, Vector2 direction)
    {
        var bullet = Object.Instantiate(Find("Bullet"), from, Quaternion.identity);
        bullet.GetComponent<Bullet>().Initialize(direction);
        return bullet;
    }

    [Fact]
    public void BulletFliesSpeedUnitsASecondAndIsGoneAfterLifeTimeOrAtAWall()
    {
        Load();
        var free = Shot(new Vector3(0, 8, 0), new Vector2(2, 0));
        var walled = Shot(Vector3.zero, new Vector2(0, -1));
        Run(0.2f);
        // The downward shot from the origin is gone within 0.2 s, while the other keeps flying.
        Assert.True(walled == null);
        Run(0.8f);
        // After 1 s the shot given direction (2, 0) has moved 15 units, so the direction's length
        // does not scale the speed.
        Near(new Vector3(15, 8, 0), free.transform.position);
        Run(1.9f);
        Assert.True(free != null);
        Run(0.2f);
        // The bullet is still alive at 2.9 s and gone by 3.1 s.
        Assert.True(free == null);
    }

    [Fact]
    public void EnemyChasesThePlayerAndDiesOnceWhenShot()
    {
        Load();
        Run(1);
        var enemy = Find("Enemy");
        // The enemy starts at (6, 0), as the missing-player test shows. In 1 s it closes 2 units
        // toward the player at the origin, and its local up axis points at the player.
        Near(new Vector3(4, 0, 0), enemy.transform.position);
        Near(new Vector3(-1, 0, 0), enemy.transform.rotation * new Vector3(0, 1, 0));
        var bullets = new[] { Shot(new Vector3(3, 0, 0), new Vector2(1, 0)), Shot(new Vector3(3, 0, 0), new Vector2(1, 0)) };
        Run(0.1f);
        // Two bullets hit in the same step, yet the death is logged once and both bullets are
        // destroyed.
        Assert.Equal(1, Count("Enemy died!"));
        Assert.True(bullets[0] == null && bullets[1] == null);
        Assert.Equal("enemy dead", enemy.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(enemy.GetComponent<Collider2D>().enabled);
        Assert.False(enemy.GetComponent<Rigidbody2D>().simulated);
        var corpse = enemy.transform.position;
        Find("Player").transform.position = corpse;
        Run(1);
        Near(corpse, enemy.transform.position);
        // Standing on the corpse costs no health and does not move it. The corpse is removed
        // within 2 s.
        Assert.Equal(100, Health);
        Run(1);
        Assert.True(enemy == null);
    }

    [Theory, InlineData(false, 40), InlineData(true, 60)]
    public void EnemyDamagesOnceATouchAndNotAgainWithinATenthOfASecond(bool advance, int afterTrigger)
    {
        Load(advance);
        var enemy = Find("Enemy");
        var player = Find("Player").transform;
        // Steps away and then back onto the enemy over two 0.02 s frames, so each call makes a
        // fresh contact.
        void Touch()
        {
            player.position = new Vector3(-3, 0, 0);
            Run(0.02f);
            player.position = enemy.transform.position;
            Run(0.02f);
        }
        Touch();
        Run(0.5f);
        // Each contact costs 20 health.
        Assert.Equal(80, Health);
        Touch();
        Assert.Equal(60, Health);
        Touch();
        // This touch starts 0.04 s after the previous one, inside the tenth-of-a-second gap, so no
        // damage is taken.
        Assert.Equal(60, Health);
        Run(0.1f);
        enemy.GetComponent<Collider2D>().isTrigger = true;
        Touch();
        // Once the collider is a trigger, the advance scene takes no damage while the plain scene
        // takes another 20.
        Assert.Equal(afterTrigger, Health);
    }

    [Fact]
    public void EnemyAndCameraReportAMissingPlayerAndStayPut()
    {
        Load();
        Find("Player").SetActive(false);
        Run(1);
        // The missing player is reported twice by the plain error and once by the camera.
        Assert.Equal(2, Count("Error: Player not found!"));
        Assert.Equal(1, Count("Error: CameraFollow: Player not found!"));
        Near(new Vector3(6, 0, 0), At("Enemy"));
        Near(new Vector3(0, 0, -10), At("Main Camera"));
    }

    [Fact]
    public void CameraClosesPartOfTheGapEachFrameWithinItsBounds()
    {
        Load();
        var player = Find("Player").transform;
        player.position = new Vector3(1, 1, 0);
        Run(0.02f);
        // One 0.02 s frame moves the camera a tenth of the way from (0, 0) toward (1, 1).
        Near(new Vector3(0.1f, 0.1f, -10), At("Main Camera"));
        player.position = new Vector3(30, -30, 0);
        Run(3);
        // The camera is clamped to the 20-by-20 bounds. Half-width 10 less a half view of 5·16/9 ≈
        // 8.89 gives x ≈ 1.11, and −10 + 5 gives y = −5.
        Near(new Vector3(10 - 5 * 16 / 9f, -5, -10), At("Main Camera"));
        Find("Main Camera").SendMessage("OnDrawGizmosSelected");
        Assert.Equal(1, Count("Gizmo wire cube: centre (0.00, 0.00, 0.00), size (20.00, 20.00, 0.00), colour RGBA(0.000, 1.000, 0.000, 1.000)"));
    }

    [Fact]
    public void FallingObjectFallsAndIsGoneAtThePlayerOrAtTheBottom()
    {
        Load();
        var falling = All("Falling Object");
        Run(1);
        // At the default speed it drops one unit in one second, from y 4 to y 3.
        Near(new Vector3(0, 3, 0), falling[0].transform.position);
        Run(2.2f);
        Assert.True(falling[0] == null);
        Run(11.7f);
        Assert.True(falling[1] != null);
        Run(0.2f);
        // The second object outlives 14.9 s and is gone by 15.1 s.
        Assert.True(falling[1] == null);
    }

    [Fact]
    public void FallingObjectTakesARandomSpeedAndCanStayBelowTheBottom()
    {
        Load();
        var falling = All("Falling Object");
        var random = falling[0].GetComponent<FallingObject>();
        Chapter1.Set(random, "randomizeSpeed", true);
        Chapter1.Set(random, "minSpeed", 3f);
        Chapter1.Set(random, "maxSpeed", 4f);
        Chapter1.Set(falling[1].GetComponent<FallingObject>(), "destroyOnBottom", false);
        Run(0.5f);
        // Falling at 3 to 4 units a second for 0.5 s, it drops 1.5 to 2 units from y 4.
        Assert.InRange(falling[0].transform.position.y, 4 - 2f, 4 - 1.5f);
        Run(16);
        // With destroyOnBottom off, it still exists after 16.5 s, below y −11.
        Assert.InRange(falling[1].transform.position.y, -12f, -11f);
    }

    [Fact]
    public void RestartButtonLoadsChapterOneAgain()
    {
        Load();
        var player = Find("Player");
        player.transform.position = new Vector3(3, 3, 0);
        Find("Restart").GetComponent<LoadSceneButton>().LoadScene();
        Run(0.02f);
        // LoadScene destroys the old player, and one frame later a new one stands at the origin.
        Assert.True(player == null);
        Near(Vector3.zero, At("Player"));
    }
}
