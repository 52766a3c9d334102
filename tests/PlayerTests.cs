/*
 * Checks the player scripts through the frame loop: movement speed per evolution tier, form swaps
 * and bars, eating enemies and barricades, contact damage, scene changes on death or Escape, and
 * enemy revival. Each test builds objects with Level, sets input through Input and advances time
 * with Run. The asserts read the Rigidbody2D velocity, bar sliders, evolution points and the
 * scene's build index.
 */
using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : FrameTest
{
    [Fact]
    public void AxesMovePlayerAtRunSpeedAndTurnIt()
    {
        var player = Level.MakePlayer();
        var body = player.GetComponent<Rigidbody2D>();
        Input.SetAxis("Horizontal", -1);
        Run(0.1f);
        // At tier one the run speed is 4; a negative axis also flips localScale.x to -1.
        Assert.Equal(-4f, body.velocity.x);
        Assert.True(player.transform.position.x < 0);
        Assert.Equal(-1f, player.transform.localScale.x);
        Input.SetAxis("Horizontal", 1);
        // A velocity of 10 set by hand is back to 4 one frame later, so the velocity is replaced
        // each frame rather than added to.
        body.velocity = new Vector2(10, 0);
        Run(0.02f);
        Assert.Equal(4f, body.velocity.x, 0.001f);
        Assert.Equal(1f, player.transform.localScale.x);
    }

    [Fact]
    public void PlayerMovementSetsVelocityToAxesTimesThree()
    {
        // A bare PlayerMovement with no CharacterController sets velocity to the axes times 3: (1,
        // -1) gives (3, -3).
        var body = new GameObject("Player").AddComponent<Rigidbody2D>();
        body.gameObject.AddComponent<PlayerMovement>();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", -1);
        Run(0.06f);
        Assert.Equal(new Vector2(3, -3), body.velocity);
    }

    [Fact]
    public void EatingKillsTheEnemyHealsAndEvolvesUpToTheCaps()
    {
        Level.MakeAudio();
        var player = Level.MakePlayer();
        var enemy = Level.MakeEnemy("Civilian", new Vector3(0.5f, 0)).GetComponent<DeathUpdate>();
        // One frame first, so every Start has run before the damage is applied.
        Run(0.02f);
        player.TakeDamage(10);
        Input.HoldMouseButton(0, true);
        Run(0.1f);
        Assert.True(enemy.deadBool);
        Assert.Same(enemy.deathSprite, enemy.GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.False(enemy.GetComponent<AIPath>().enabled);
        Assert.False(enemy.GetComponent<CircleCollider2D>().enabled);
        // Eating heals 90 back to 100 and adds 5 evolution points.
        Assert.Equal(100f, Health(player));
        Assert.Equal(5, player.evolutionPoints);
        // 98 plus 5 would be 103; the result is capped at 100.
        player.evolutionPoints = 98;
        Level.MakeEnemy("Cop", new Vector3(-0.5f, 0));
        Run(0.1f);
        Assert.Equal(100, player.evolutionPoints);
    }

    [Fact]
    public void EvolutionTiersRaiseSpeedSwapFormsAndShowOnTheBars()
    {
        var player = Level.MakePlayer();
        var body = player.GetComponent<Rigidbody2D>();
        Input.SetAxis("Horizontal", 1);
        Run(0.02f);
        // 33 points reach tier two (speed 5, second form) and 66 reach tier three (speed 6, third
        // form); health stays at 100.
        player.evolutionPoints = 33;
        Run(0.06f);
        Assert.False(player.baseForm.activeSelf);
        Assert.True(player.secondForm.activeSelf);
        Assert.Equal(5f, body.velocity.x);
        Assert.Equal(33f, player.evolutionBar.GetComponent<EvolutionBar>().slider.value);
        Assert.Equal(100f, Health(player));
        player.evolutionPoints = 66;
        Run(0.06f);
        Assert.False(player.secondForm.activeSelf);
        Assert.True(player.thirdForm.activeSelf);
        Assert.Equal(6f, body.velocity.x);
    }

    [Fact]
    public void BarricadeIsEatenOnlyFromTierTwo()
    {
        var player = Level.MakePlayer();
        // Radius 1 at distance 1 touches the player (1 <= 1.5), yet the barricade stays until the
        // player reaches tier two.
        var barricade = Level.MakeBarricade(new Vector3(1, 0));
        Input.HoldMouseButton(0, true);
        Run(0.1f);
        Assert.True(barricade.activeSelf);
        player.evolutionPoints = 33;
        Run(0.1f);
        Assert.False(barricade.activeSelf);
    }

    [Fact]
    public void TouchingAnEnemyCostsTenHealthASecondUntilItLeavesOrDies()
    {
        Level.MakeAudio();
        var player = Level.MakePlayer();
        var enemy = Level.MakeEnemy("Cop", new Vector3(0.5f, 0));
        // 2.1 s of contact costs two ticks of 10, from 100 to 80.
        Run(2.1f);
        Assert.Equal(80f, Health(player));
        // At distance 4.5 the pair no longer touches (4.5 > 1.0), so no more damage.
        enemy.transform.position = new Vector3(5, 0);
        Run(2f);
        Assert.Equal(80f, Health(player));
        enemy.transform.position = new Vector3(0.5f, 0);
        Input.HoldMouseButton(0, true);
        // Eating the enemy while it touches the player heals the player back to 100, and no damage
        // follows while it is dead.
        Run(2.1f);
        Assert.Equal(100f, Health(player));
    }

    [Fact]
    public void ZeroHealthLoadsGameOverAndEscapeLoadsMenu()
    {
        Level.MakePlayer();
        Level.MakeEnemy("Cop", new Vector3(0.5f, 0));
        // Ten ticks of 10 reach zero health and load build index 4, which clears every object, so
        // a new player is made before pressing Escape.
        Run(10.5f);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Level.MakePlayer();
        Input.PressKey(KeyCode.Escape);
        // The Escape press lasts this one frame and loads build index 0.
        Run(0.02f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EatenEnemyComesBackAfterFifteenSeconds()
    {
        Level.MakeAudio();
        Level.MakePlayer();
        var enemy = Level.MakeEnemy("Civilian", new Vector3(0.5f, 0)).GetComponent<DeathUpdate>();
        Input.HoldMouseButton(0, true);
        Run(0.06f);
        Input.HoldMouseButton(0, false);
        // Eaten at about 0.06 s, the enemy is still dead after 14.56 s and alive again by 15.16 s,
        // with its live sprite, collider and AIPath back.
        Run(14.5f);
        Assert.True(enemy.deadBool);
        Run(0.6f);
        Assert.False(enemy.deadBool);
        Assert.Same(enemy.liveSprite, enemy.GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.True(enemy.GetComponent<CircleCollider2D>().enabled);
        Assert.True(enemy.GetComponent<AIPath>().enabled);
    }
}
