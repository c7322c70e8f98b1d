/*
 * Plays the splash scene and follows the intro. The camera steps through four shots at 2 s
 * intervals behind a blackout screen. The car body animation and wheel spin start only on the
 * fourth shot, and that shot is still current 4 s later.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
    [Fact]
    public void TheIntroCutsBetweenFourShotsAndEndsWithTheCarStarting()
    {
        Play.Start("Splash");
        Animation camera = Play.Get<Animation>("cameraAnim");
        Animation body = Play.Get<Animation>("carBodyAnim");
        Assert.Equal("CamShot1", camera.clip.name);
        Assert.True(camera.isPlaying);
        Assert.True(Play.Active("BlackOutScreen"));
        // The extra 0.1 s offsets the later 2 s waits, so each check falls just after a shot
        // change.
        Scenes.Wait(0.1f);
        foreach (string shot in new[] { "CamShot2", "CamShot3" })
        {
            Scenes.Wait(2f);
            Assert.Equal(shot, camera.clip.name);
            Assert.True(Play.Active("BlackOutScreen"));
            Assert.False(body.isPlaying);
        }
        Scenes.Wait(2f);
        Assert.Equal("CamShot4", camera.clip.name);
        Assert.True(body.isPlaying);
        Assert.All(Play.All("wheel"), w => Assert.Equal("WheelSpin", w.GetComponent<Animation>().clip.name));
        Assert.All(Play.All("wheel"), w => Assert.True(w.GetComponent<Animation>().isPlaying));
        Scenes.Wait(4f);
        Assert.Equal("CamShot4", camera.clip.name);
    }
}
