/*
 * Keeps an A* agent at a guard post. While the player is within radius and in line of sight, the
 * guard chases and shoots at it on a cooldown. Each frame it also reads the dead flag from
 * DeathUpdate and flips the model along x to face its current destination.
 */
using System;
using UnityEngine;
using Pathfinding;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class Guard : MonoBehaviour
{
    public float radius = 5f;
    public GameObject player;
    public Transform guardPos;
    public GameObject pfBullet;
    public Transform gunEndPoint;
    public float bulletCooldown;
    public GameObject model;

    private bool _dead;
    private float _shootCooldown;
    private bool _isFacingRight;
    private SpriteRenderer _spriteRend;
    private IAstarAI ai;
    private int layerMask;
    private Vector3 _newScale;

    // Start is called before the first frame update
    void Start()
    {
        ai = GetComponent<IAstarAI>();
        _spriteRend = GetComponentInChildren<SpriteRenderer>();
        _newScale = model.transform.localScale;
        // Mask of every layer except Enemy and Ignore Raycast, so other enemies do not block the
        // sight check.
        layerMask = ~LayerMask.GetMask("Enemy", "Ignore Raycast");
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(player.transform.position, transform.position) <= radius)
        {
            Debug.DrawLine(transform.position, player.transform.position, Color.red, 1f);
            Debug.DrawRay(transform.position, (player.transform.position-transform.position).normalized, Color.green, 1f);
            
            // The ray stops at radius, and chase starts only if the first collider hit is tagged
            // Player; a wall in between leaves the guard on its current path.
            var hit = Physics2D.Raycast(transform.position, (player.transform.position-transform.position).normalized, radius, layerMask);

            if (hit.collider.gameObject.tag == "Player")
            {
                ChaseBehaviour();
            }
        } 
        else if (!ai.pathPending)
        {
            // Outside the radius, a path home is requested only once the last path is finished or
            // missing, so a chase destination is followed to its end first.
            if (ai.reachedEndOfPath || !ai.hasPath)
            {
                GuardBehaviour();
            }
        }
        
        _dead = GetComponent<DeathUpdate>().deadBool;
        _newScale = model.transform.localScale;
        if (_isFacingRight)
        {
            _newScale.x = 1;
        }
        else
        {
            _newScale.x = -1;
        }
        model.transform.localScale = _newScale;
    }
    private void GuardBehaviour()
    {
        ai.destination = guardPos.position;
        ai.SearchPath();
        _isFacingRight = guardPos.transform.position.x > transform.position.x;
    }

    private void ChaseBehaviour()
    {
        ai.destination = player.transform.position;
        ai.SearchPath();
        _isFacingRight = player.transform.position.x > transform.position.x;
        _shootCooldown += Time.deltaTime;
        // The cooldown advances only in frames that chase and resets even while dead, so a dead
        // guard fires nothing but keeps its timing.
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
        // Bullets still alive are removed after 5 seconds.
        Destroy(bullet, 5);
    }
}
