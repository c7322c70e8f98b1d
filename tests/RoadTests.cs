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

        for (int i = 0; i < copies.Length; i++)
        {
            GameObject copy = pool.GetPooledObjectType2();
            Assert.Contains(copy, copies);
            Assert.False(copy.activeSelf);
            copy.SetActive(true);
        }
        GameObject grown = pool.GetPooledObjectType2();
        Assert.DoesNotContain(grown, copies);
        Assert.Equal(copies.Length + 1, Play.All("speedParticle").Length);

        pool.willGrow = false;
        Assert.Null(pool.GetPooledObjectType2());
    }
}
