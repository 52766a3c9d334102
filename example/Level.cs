/*
 * Builds each level object in code as a GameObject with a circle collider. Each gets the
 * components the scripts need, linked by setting their public fields. MakeCivilian, MakeCop and
 * MakeGuard all start from MakeEnemy and add a Wander, Patrol or Guard. Each shooter gets its own
 * bullet template, which Engine.Prefab takes out of the scene. Body, Model and Point are the
 * shared helpers: the collider body, a sprite child that follows its parent, and bare transforms
 * used as positions.
 */
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

// Makes the level's objects in code from the real scripts, with the public fields set as the scene sets them.
public static class Level
{
    public static AudioManager MakeAudio()
    {
        // The manager, its clips and both audio sources all live on one object tagged "Audio".
        var manager = new GameObject("AudioManager") { tag = "Audio" }.AddComponent<AudioManager>();
        manager.musicList = new[] { new AudioClip("A", 1f), new AudioClip("B", 1f), new AudioClip("C", 1f) };
        manager.stressfulTrack = new AudioClip("Chase", 30f);
        manager.loadingClips = new[] { new AudioClip("Loading A", 10f), new AudioClip("Loading B", 10f) };
        manager.audioSourceMain = manager.gameObject.AddComponent<AudioSource>();
        manager.audioSourceStress = manager.gameObject.AddComponent<AudioSource>();
        manager.volume = 0.5f;
        manager.skipTime = 4f;
        return manager;
    }

    public static CharacterController MakePlayer(Vector3 at = default)
    {
        // Radius 0.5 with a Rigidbody2D, so the frame loop moves the player by its velocity; at
        // defaults to the origin.
        var player = Body("Player", at, "Player", 0.5f);
        player.AddComponent<Rigidbody2D>();
        var controller = player.AddComponent<CharacterController>();
        // Three separate sprite children, one per form, each at zero offset from the player.
        controller.baseForm = Model(player);
        controller.secondForm = Model(player);
        controller.thirdForm = Model(player);
        controller.healthBar = new GameObject("Health bar");
        // Each bar's script and its Slider sit on the same object, which is how Health(player) in
        // the tests reads slider.value.
        controller.healthBar.AddComponent<HealthBar>().slider = controller.healthBar.AddComponent<Slider>();
        controller.evolutionBar = new GameObject("Evolution bar");
        controller.evolutionBar.AddComponent<EvolutionBar>().slider = controller.evolutionBar.AddComponent<Slider>();
        return controller;
    }

    // An enemy that can be eaten: on the "Enemy" layer, with its AIPath and its model.
    public static GameObject MakeEnemy(string name, Vector3 at)
    {
        var enemy = Body(name, at, "Enemy", 0.5f);
        // Layer 8 sits at index 8 of the layer list, so LayerMask.GetMask("Enemy") gives 1 << 8 =
        // 256, and Physics2D.Raycast keeps a collider only when its layer bit is in the mask.
        enemy.layer = 8;
        enemy.AddComponent<AIPath>().maxSpeed = 2f;
        var death = enemy.AddComponent<DeathUpdate>();
        death.liveSprite = new Sprite();
        death.deathSprite = new Sprite();
        // The model starts with the live sprite; tests expect it swapped to deathSprite when the
        // enemy is eaten and back again on revival.
        Model(enemy).GetComponent<SpriteRenderer>().sprite = death.liveSprite;
        return enemy;
    }

    public static Wander MakeCivilian(Vector3 at)
    {
        // A civilian is a full enemy (collider, AIPath, DeathUpdate, model) plus a Wander that
        // picks points within 2 units.
        var civilian = MakeEnemy("Civilian", at).AddComponent<Wander>();
        civilian.radius = 2f;
        return civilian;
    }

    public static Patrol MakeCop(GameObject player, Vector3 at, params Vector3[] waypoints)
    {
        var cop = MakeEnemy("Cop", at).AddComponent<Patrol>();
        cop.radius = 6f;
        cop.player = player;
        // Each waypoint becomes its own Point object, so the patrol holds transforms that stay in
        // the scene.
        cop.patrolWaypoints = System.Array.ConvertAll(waypoints, Point);
        // The gun end is the cop's own transform, so it always shares the cop's position.
        cop.gunEndPoint = cop.transform;
        // Every shooter gets a fresh bullet template rather than sharing one.
        cop.pfBullet = MakeBullet();
        cop.bulletCooldown = 1f;
        // The root holds no SpriteRenderer, so the depth-first search lands on the Model child
        // made in MakeEnemy.
        cop.model = cop.GetComponentInChildren<SpriteRenderer>().gameObject;
        cop.cop = true;
        return cop;
    }

    public static Guard MakeGuard(GameObject player, Vector3 at)
    {
        var guard = MakeEnemy("Guard", at).AddComponent<Guard>();
        guard.player = player;
        // The post is a separate Point placed where the guard spawns, so moving guardPos later
        // does not move the guard.
        guard.guardPos = Point(at);
        guard.gunEndPoint = guard.transform;
        guard.pfBullet = MakeBullet();
        guard.bulletCooldown = 1f;
        guard.model = guard.GetComponentInChildren<SpriteRenderer>().gameObject;
        return guard;
    }

    public static GameObject MakeBarricade(Vector3 at) => Body("Barricade", at, "Barricade", 1f);

    public static LoadLevel MakeExit(Vector3 at, GameObject audio)
    {
        var exit = Body("Exit", at, "Untagged", 0.5f).AddComponent<LoadLevel>();
        exit.levelNumber = 2;
        exit.loadingScreen = new GameObject("Loading screen");
        // The loading screen starts inactive, so it gets no frames until something activates it.
        exit.loadingScreen.SetActive(false);
        exit.audioManager = audio;
        return exit;
    }

    private static GameObject MakeBullet()
    {
        // Radius 0.1 and the "Bullet" tag, which is what FrameTest.Bullets counts.
        var bullet = Body("pfBullet", new Vector3(0, 0), "Bullet", 0.1f);
        bullet.AddComponent<BulletScript>();
        // Removing the template from the scene keeps it out of the bullet count, the frame loop
        // and contacts; only its clones take part.
        return Engine.Prefab(bullet);
    }

    private static GameObject Body(string name, Vector3 at, string tag, float radius)
    {
        // Contacts compare centre distance to the sum of radii: a player (0.5) and an enemy (0.5)
        // 0.5 apart touch because 0.5 <= 1.0, and a barricade (1.0) at distance 1 touches the
        // player because 1 <= 1.5.
        var body = new GameObject(name) { tag = tag };
        body.transform.position = at;
        body.AddComponent<CircleCollider2D>().radius = radius;
        return body;
    }

    private static GameObject Model(GameObject parent)
    {
        var model = new GameObject("Model");
        model.AddComponent<SpriteRenderer>();
        model.transform.SetParent(parent.transform);
        // Zero local offset keeps the model on its parent's centre as the parent moves.
        model.transform.localPosition = new Vector3(0, 0);
        return model;
    }

    /// <summary>
    /// A bare object with only a transform, used where a script wants a position as a Transform.
    /// </summary>
    private static Transform Point(Vector3 at) => new GameObject("Point") { transform = { position = at } }.transform;
}
