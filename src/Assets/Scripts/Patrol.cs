/*
 * Walks an A* agent through a looping list of waypoints. While the player is within radius and in
 * line of sight, it chases and shoots at it on a cooldown. Each frame it also reads the dead flag
 * from DeathUpdate and flips the model along x toward its heading, with the cop flag deciding
 * which sign means facing right.
 */
using UnityEngine;
using Pathfinding;
using UnityEngine.Serialization;

public class Patrol : MonoBehaviour
{
    public float radius = 10f;
    public GameObject player;
    public Transform[] patrolWaypoints;
    public Transform gunEndPoint;
    public GameObject pfBullet;
    public float bulletCooldown;
    public GameObject model;
    /// <summary>
    /// Chooses the sprite orientation: when false, facing right uses scale x = -1; when true, it
    /// uses 1.
    /// </summary>
    public bool cop;

    private float _shootCooldown;
    private int _destPoint;
    private bool _isFacingRight;
    private SpriteRenderer _spriteRend;
    private Vector3 _newScale;
    private IAstarAI ai;
    private int layerMask;
    private bool _dead;

    // Start is called before the first frame update
    void Start()
    {
        ai = GetComponent<IAstarAI>();
        _spriteRend = GetComponentInChildren<SpriteRenderer>();
        _newScale = model.transform.localScale;
        layerMask = ~LayerMask.GetMask("Enemy", "Ignore Raycast");
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(player.transform.position, transform.position) <= radius)
        {
            Debug.DrawLine(transform.position, player.transform.position, Color.red, 1f);
            Debug.DrawRay(transform.position, (player.transform.position-transform.position).normalized, Color.green, 1f);
            
            // Only layers other than Enemy and Ignore Raycast block the ray; the chase runs only
            // when its first hit within radius is tagged Player.
            var hit = Physics2D.Raycast(transform.position, (player.transform.position-transform.position).normalized, radius, layerMask);
            Debug.Log(hit.transform.gameObject);
            if (hit.collider.gameObject.tag == "Player")
            {
                ChaseBehaviour();
            }
        } 
        else if (!ai.pathPending)
        {
            // A new waypoint is issued only after the current path is finished or missing, so a
            // chase target is followed to its end before patrolling resumes.
            if (ai.reachedEndOfPath || !ai.hasPath)
            {
                PatrolBehaviour();
            }
        }
        
        _dead = GetComponent<DeathUpdate>().deadBool;
        _newScale = model.transform.localScale;
        if (!cop)
        {
            if (!_isFacingRight)
            {
                _newScale.x = 1;
            }
            else
            {
                _newScale.x = -1;
            }   
        }
        else
        {
            if (_isFacingRight)
            {
                _newScale.x = 1;
            }
            else
            {
                _newScale.x = -1;
            }
        }
        model.transform.localScale = _newScale;

    }

    private void PatrolBehaviour()
    {
        // With no waypoints, the agent keeps its current destination.
        if (patrolWaypoints.Length == 0)
        {
            return;
        }
        else
        {
            ai.destination = patrolWaypoints[_destPoint].position;
            ai.SearchPath();
            _isFacingRight = patrolWaypoints[_destPoint].transform.position.x > transform.position.x;
            // The index moves on right after the destination is set, so with 3 waypoints the order
            // runs 0, 1, 2, 0.
            if (_destPoint >= patrolWaypoints.Length - 1)
            {
                _destPoint = 0;
            }
            else
            {
                _destPoint++;
            }
        }
    }

    private void ChaseBehaviour()
    {
        ai.destination = player.transform.position;
        ai.SearchPath();
        _isFacingRight = player.transform.position.x > transform.position.x;
        _shootCooldown += Time.deltaTime;
        // The cooldown grows only in frames that chase and resets even while dead, so no bullet is
        // fired while dead.
        if (_shootCooldown >= bulletCooldown)
        {
            if (!_dead)
            {
                Shoot();    
            }
            _shootCooldown = 0;
        }
    }

    private void Shoot()
    {
        var bullet = Instantiate(pfBullet, gunEndPoint.position, Quaternion.identity);
        Vector3 shootDir = (player.transform.position - gunEndPoint.position).normalized;
        bullet.GetComponent<BulletScript>().Setup(shootDir);
        Destroy(bullet, 5);
    }
}
