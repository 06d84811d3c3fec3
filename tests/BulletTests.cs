using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BulletTests
{
    [Fact]
    public void FliesAlongItsDirectionAndIsGoneAfterLifeTime()
    {
        GameObject prefab = null;
        Engine.Scenes["Bullet"] = () =>
        {
            prefab = new GameObject("Bullet");
            prefab.AddComponent<Bullet>();
            prefab.SetActive(false);
        };
        Engine.Load("Bullet");
        var bullet = Object.Instantiate(prefab, new Vector3(1, 1, 0), Quaternion.identity);
        bullet.GetComponent<Bullet>().Initialize(new Vector2(0, -2));

        for (int i = 0; i < 50; i++) Engine.Frame(0.02f);
        Assert.Equal(1, bullet.transform.position.x, 3);
        Assert.Equal(-14, bullet.transform.position.y, 3);

        for (int i = 0; i < 99; i++) Engine.Frame(0.02f);
        Assert.True(bullet != null);
        Engine.Frame(0.02f);
        Engine.Frame(0.02f);
        Assert.True(bullet == null);
    }
}
