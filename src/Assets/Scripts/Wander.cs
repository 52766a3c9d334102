/*
 * Sends an A* agent to a fresh random point whenever its previous path is finished or missing,
 * flipping the sprite toward that point.
 */
using UnityEngine;
using Pathfinding;

public class Wander : MonoBehaviour
{
    public float radius = 20f;
    private bool _isFacingRight;
    private Transform _startTransform;
    private SpriteRenderer _spriteRend;
    
    private IAstarAI ai;
    // Start is called before the first frame update
    void Start()
    {
        ai = GetComponent<IAstarAI>();
        _spriteRend = GetComponentInChildren<SpriteRenderer>();
    }

    private Vector3 WanderBehaviour()
    {
        // Picks a point inside a sphere of the given radius, zeroes y and places it relative to
        // the agent, so each target shares the agent's y and lies at most radius away.
        Vector3 point = Random.insideUnitSphere * radius;
        point.y = 0;
        point += ai.position;
        _isFacingRight = point.x > transform.position.x;
        return point;
    }
    // Update is called once per frame
    void Update()
    {
        if (!ai.pathPending)
        {
            if (ai.reachedEndOfPath || !ai.hasPath)
            {
                ai.destination = WanderBehaviour();
                ai.SearchPath();
            }
        }
        _spriteRend.flipX = _isFacingRight;
    }
}
