/*
 * Puts an enemy into a dead state with pathfinding and collider off and the death sprite shown,
 * then revives it after 15 seconds. Death also triggers the AudioManager's stress music, found at
 * start through the Audio tag.
 */
using UnityEngine;
using Pathfinding;

public class DeathUpdate : MonoBehaviour
{
    private float _respawnCD = 15f;
    public Sprite liveSprite;
    public Sprite deathSprite;

    private CircleCollider2D _col;
    private AIPath _aiPath;
    private GameObject _audioManager;
    private float _timeLeft;
    public bool deadBool;
    // Start is called before the first frame update
    void Start()
    {
        _aiPath = GetComponent<AIPath>();
        _col = GetComponent<CircleCollider2D>();
        _timeLeft = _respawnCD;
        _audioManager = GameObject.FindGameObjectWithTag("Audio");
    }

    // Update is called once per frame
    void Update()
    {
        if (deadBool)
        {
            _timeLeft -= Time.deltaTime;
            // The countdown runs only while dead and is refilled after respawning, so each death
            // lasts the full 15 seconds.
            if (_timeLeft <= 0)
            {
                Respawn();
                _timeLeft = _respawnCD;
            }
        }
    }

    public void OnDeath()
    {
        deadBool = true;
        _aiPath.enabled = false;
        _col.enabled = false;
        GetComponentInChildren<SpriteRenderer>().sprite = deathSprite;
        _audioManager.GetComponent<AudioManager>().Stress();
    }

    private void Respawn()
    {
        deadBool = false;
        _aiPath.enabled = true;
        _aiPath.SearchPath();
        _col.enabled = true;
        GetComponentInChildren<SpriteRenderer>().sprite = liveSprite;
    }
}
