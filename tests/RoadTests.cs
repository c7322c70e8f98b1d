/*
 * Checks the object pool and the endless road. The pool hands out inactive copies, grows only
 * while willGrow is set, and returns null otherwise. Road segments are placed ahead at a fixed
 * spacing for each scene and are deactivated once passed. Speed particles appear above 90 and
 * switch off on their own.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoadTests
{
    [Fact]
    public void PoolsHandOutFreeCopiesAndGrowOnlyWhenAllowed()
    {
        Play.Start("Race1");
        ObjectPoolerScript pool = ObjectPoolerScript.current;
        GameObject[] copies = Play.All("speedParticle");
        Assert.Equal(pool.pooledAmountType2, copies.Length);
        Assert.All(copies, c => Assert.False(c.activeSelf));

        // Each copy is activated after it is taken, so every later call must return a different
        // inactive copy from the original set.
        for (int i = 0; i < copies.Length; i++)
        {
            GameObject copy = pool.GetPooledObjectType2();
            Assert.Contains(copy, copies);
            Assert.False(copy.activeSelf);
            copy.SetActive(true);
        }
        // With every copy active, one more request creates a new object and adds one to the scene
        // count.
        GameObject grown = pool.GetPooledObjectType2();
        Assert.DoesNotContain(grown, copies);
        Assert.Equal(copies.Length + 1, Play.All("speedParticle").Length);

        pool.willGrow = false;
        // With growth off and nothing free, the pool returns null.
        Assert.Null(pool.GetPooledObjectType2());
    }

    [Theory]
    [InlineData("Race1", 166f)]
    [InlineData("Race2", 241.5f)]
    public void TheRoadIsSpawnedAheadAndHandedBackBehind(string scene, float distance)
    {
        Play.Start(scene);
        GameObject[] road = Play.All("roadSegment");
        GameObject first = road.Single(s => s.activeSelf);
        Play.Until(() => road.Count(s => s.activeSelf) == 2);
        GameObject spawned = road.Single(s => s.activeSelf && s != first);
        // The next segment sits 166 units ahead in Race1 and 241.5 in Race2, with up to 1 unit of
        // tolerance.
        Assert.InRange(spawned.transform.position.z - first.transform.position.z, distance, distance + 1f);

        Play.DriveToFinish();
        Assert.False(first.activeSelf);
        Assert.Contains(road, s => s.activeSelf && s.transform.position.z > Play.Z("Player"));
        // Passed segments are reused rather than created, so the total count stays the same. The
        // environment mover follows the player's z exactly.
        Assert.Equal(road.Length, Play.All("roadSegment").Length);
        Assert.Equal(Play.Z("Player"), Play.Z("EnvironmentMover"));
    }

    [Fact]
    public void SpeedParticlesAppearAboveNinetyAndHideAfterATenth()
    {
        Play.Start("Race1");
        GameObject sparkle = ObjectPoolerScript.current.GetPooledObjectType2();
        sparkle.SetActive(true);
        // A particle stays active at 0.08 s and is off by 0.12 s, which brackets a lifetime of a
        // tenth of a second.
        Scenes.Wait(0.08f);
        Assert.True(sparkle.activeSelf);
        Scenes.Wait(0.04f);
        Assert.DoesNotContain(Play.All("speedParticle"), p => p.activeSelf);

        Play.Drive(() => int.Parse(Play.Text("speedTxt")) > 90);
        Assert.Contains(Play.All("speedParticle"), p => p.activeSelf);
        // A spawn point that was used carries the "used" tag.
        Assert.Contains(Play.All("particleSpawnPt"), p => p.tag == "used");
        Scenes.Wait(1f);
        Assert.Equal(ObjectPoolerScript.current.pooledAmountType2, Play.All("speedParticle").Length);
    }
}
