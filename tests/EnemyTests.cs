/*
 * Checks the enemy scripts through the frame loop: the cop's chase and shooting, bullet flight and
 * lifetime, a barricade blocking sight, patrol loops, facing, the guard's post and the wanderer's
 * random targets. Each test builds objects with Level and advances time with Run, at 50 frames a
 * second. The asserts read positions, AIPath destinations, player health and the bullets in the
 * scene.
 */
using Pathfinding;
using UnityEngine;
using Xunit;

public class EnemyTests : FrameTest
{
    [Fact]
    public void CopInSightChasesAndShootsThePlayer()
    {
        var player = Level.MakePlayer();
        var cop = Level.MakeCop(player.gameObject, new Vector3(0, 4), new Vector3(0, 9));
        // 1.3 s is 65 frames; by then the cop is expected to target the player's position, to have
        // hit once for 10 and to have had that bullet removed.
        Run(1.3f);
        Assert.Equal(player.transform.position, cop.GetComponent<AIPath>().destination);
        Assert.Equal(90f, Health(player));
        Assert.Empty(Bullets());
    }

    [Fact]
    public void BulletFliesItsWayAndIsGoneAfterFiveSeconds()
    {
        var player = Level.MakePlayer();
        Level.MakeCop(player.gameObject, new Vector3(0, 4), new Vector3(0, 9));
        // Steps one frame at a time so the bullet is caught in its first frame.
        while (Bullets().Length == 0)
        {
            Run(0.02f);
        }
        var bullet = Bullets()[0];
        var start = bullet.transform.position;
        // Moves the player far away so the bullet flies its full life without hitting anything.
        player.transform.position = new Vector3(50, 0);
        Run(0.02f);
        // With the cop above the player the bullet points straight down (270 degrees) and drops
        // 0.6 in one 0.02 s frame, 30 units a second.
        Assert.Equal(270f, bullet.transform.eulerAngles.z, 0.01f);
        Assert.Equal(start.y - 0.6f, bullet.transform.position.y, 0.001f);
        // Still present after 4.82 s in flight and gone by 5.02 s, so it lives about five seconds.
        Run(4.8f);
        Assert.Contains(bullet, Engine.objects);
        Run(0.2f);
        Assert.DoesNotContain(bullet, Engine.objects);
    }

    [Fact]
    public void WallInTheLineOfSightStopsTheChase()
    {
        var player = Level.MakePlayer();
        // The barricade (layer 0) sits between the cop at y 4 and the player at y 0; the cop is
        // expected not to move at all and the player to keep full health.
        Level.MakeBarricade(new Vector3(0, 2));
        var cop = Level.MakeCop(player.gameObject, new Vector3(0, 4), new Vector3(3, 4));
        Run(1.5f);
        Assert.Equal(new Vector3(0, 4), cop.transform.position);
        Assert.Equal(100f, Health(player));
    }

    [Fact]
    public void PatrolWalksItsWaypointsInALoop()
    {
        var player = Level.MakePlayer(new Vector3(50, 0));
        var ai = Level.MakeCop(player.gameObject, new Vector3(0, 0), new Vector3(1, 0), new Vector3(1, 1)).GetComponent<AIPath>();
        // At maxSpeed 2, each one-unit leg takes about half a second, since AIPath counts a point
        // reached within 0.2. The destination goes (1,0), then (1,1), then back to (1,0).
        Run(0.1f);
        Assert.Equal(new Vector3(1, 0), ai.destination);
        Run(0.6f);
        Assert.Equal(new Vector3(1, 1), ai.destination);
        Run(0.3f);
        Assert.Equal(new Vector3(1, 0), ai.destination);
    }

    [Fact]
    public void ModelFacesWhereItGoesACopsTheOtherWayRound()
    {
        var player = Level.MakePlayer(new Vector3(50, 0));
        var cop = Level.MakeCop(player.gameObject, new Vector3(0, 0), new Vector3(2, 0));
        var walker = Level.MakeCop(player.gameObject, new Vector3(0, 3), new Vector3(2, 3));
        // Only the cop flag differs, and walkers moving the same way face opposite ways: the cop
        // at +1, the other at -1.
        walker.cop = false;
        Run(0.1f);
        Assert.Equal(1f, cop.model.transform.localScale.x);
        Assert.Equal(-1f, walker.model.transform.localScale.x);
    }

    [Fact]
    public void GuardGoesToItsPostAndChasesThePlayerInSight()
    {
        var player = Level.MakePlayer(new Vector3(50, 0));
        var guard = Level.MakeGuard(player.gameObject, new Vector3(0, 0));
        // The post moves 2 units away; at speed 2 the guard reaches it in about 1 s, within the
        // 1.2 s run.
        guard.guardPos.position = new Vector3(2, 0);
        Run(1.2f);
        Assert.Equal(new Vector3(2, 0), guard.transform.position);
        player.transform.position = new Vector3(6, 0);
        Run(1.1f);
        Assert.Equal(player.transform.position, guard.GetComponent<AIPath>().destination);
        Assert.Equal(90f, Health(player));
    }

    [Fact]
    public void WandererHeadsForRandomPointsWithinItsRadiusAndFacesThem()
    {
        var civilian = Level.MakeCivilian(new Vector3(0, 1));
        var ai = civilian.GetComponent<AIPath>();
        Run(0.02f);
        var first = ai.destination;
        // The target lies within the radius of 2 along x, at the civilian's own height; flipX is
        // set when the target lies to the right.
        Assert.InRange(first.x, -2f, 2f);
        Assert.Equal(1f, first.y);
        Assert.Equal(first.x > 0, civilian.GetComponentInChildren<SpriteRenderer>().flipX);
        Run(2.2f);
        Assert.NotEqual(first, ai.destination);
    }
}
