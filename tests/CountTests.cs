/*
 * Loads the counting scene with Version=1, sends touches as UDP datagrams or clicks buttons by
 * method name, and checks the pond's FishList, the scene's objects and the effects that touches
 * leave behind.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class CountTests : SceneTest
{
    static FishManager Pond()
    {
        return Named("Manager")[0].GetComponent<FishManager>();
    }

    /// <summary>
    /// Single throws unless exactly one effect lies within 0.03 units of the point, so the call
    /// both finds the effect and checks it.
    /// </summary>
    static GameObject Effect(Vector3 at)
    {
        return Named("texiao(Clone)").Single(effect => (effect.transform.position - at).magnitude < 0.03f);
    }

    [Fact]
    public void TouchesHitTheBackgroundTheTurtleTheSharkAndTheFish()
    {
        Start("scene_Count", "Version=1");
        FishManager pond = Pond();
        Spread(pond.FishList);
        Touch(At(Named("bg")[0]));
        Effect(new Vector3(0, 6, -9.5f));
        foreach (string swimmer in new[] { "wugui(Clone)", "shayu(Clone)" })
        {
            GameObject touched = Named(swimmer).Single();
            Vector3 at = touched.transform.position;
            Touch(At(touched));
            Effect(at);
            // The swimmer leaves the scene in the touch frame itself, and one frame later a
            // replacement with the same name must exist.
            Assert.DoesNotContain(touched, PlayerLoop.objects);
            PlayerLoop.Frame(0.02f);
            Assert.NotSame(touched, Named(swimmer).Single());
        }
        GameObject caught = pond.FishList[2];
        Vector3 still = caught.transform.position;
        Touch(At(caught));
        Assert.DoesNotContain(caught, pond.FishList);
        PlayerLoop.Frame(0.02f);
        Assert.Equal(8, pond.FishList.Count);
        Assert.Equal(3, Named("texiao(Clone)").Count);
        // Run may overrun its end by up to one frame, so 0.1 s margins on either side of
        // CStaticVal.DestroyTime check that the caught fish stays put until then and is removed
        // after it.
        Run(CStaticVal.DestroyTime - 0.1f);
        Assert.Equal(still, caught.transform.position);
        Assert.Contains(caught, PlayerLoop.objects);
        Run(0.2f);
        Assert.DoesNotContain(caught, PlayerLoop.objects);
        Assert.Empty(Named("texiao(Clone)"));
    }

    [Fact]
    public void OnlyClickRowsWithinTheSlotsCatchAFish()
    {
        Start("scene_Count", "Version=1");
        GameObject[] fish = Pond().FishList.ToArray();
        Spread(fish);
        TouchRows(fish);
        // Only rows two and three catch: the type-0 row on fish 0 and fish 3's row past UDP_COUNT
        // leave their fish in FishList.
        Assert.Equal(new[] { fish[1], fish[2] }, fish.Where(f => !Pond().FishList.Contains(f)));
    }

    [Fact]
    public void PathControllersPausePlayAndRestartThePaths()
    {
        Start("scene_Count", "Version=1");
        Run(2);
        Transform[] movers = new[] { "wugui(Clone)", "shayu(Clone)", "Path" }.Select(name => Named(name).Single().transform).ToArray();
        Click("Pause");
        // Click runs a frame, so these positions are taken after Pause has acted.
        Vector3[] paused = movers.Select(mover => mover.position).ToArray();
        Run(1);
        Assert.Equal(paused, movers.Select(mover => mover.position));
        Click("Play");
        Run(1);
        Assert.All(movers.Select((mover, i) => (mover.position - paused[i]).magnitude), moved => Assert.InRange(moved, 0.3f, 1));
        Click("ReStart");
        Assert.All(movers, mover => Assert.InRange((mover.position - mover.GetComponent<DOTweenPath>().wps[0]).magnitude, 0, 0.05f));
    }
}
