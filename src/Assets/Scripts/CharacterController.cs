/*
 * Drives the player by turning axis input into a speed-limited rigidbody velocity and tracking
 * health and evolution points on two UI bars. As evolution grows, it swaps between three form
 * objects. Collision and trigger callbacks record the touching object as the eat target, and
 * holding the left mouse button eats it, which heals, adds evolution and kills enemies through
 * their DeathUpdate. Enemy contact and bullets deal damage, and health at or below zero loads
 * scene 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterController : MonoBehaviour
{
    private float _runSpeed = 4f;
    private Rigidbody2D _rb;
    private float _horizontal;
    private float _vertical;
    public int evolutionPoints;
    private int _health;
    private int _maxHealth;
    private int _maxEvolutionPoints;
    private bool _hit;
    private float _contactTime;
    private bool _tier2;
    private bool _tier3;
    public GameObject healthBar, evolutionBar;
    public GameObject baseForm, secondForm, thirdForm;

    private SpriteRenderer _spriteRenderer;
    private GameObject _target;
    // Start is called before the first frame update
    private void Start()
    {
        _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        _maxHealth = 100;
        _health = _maxHealth;
        _maxEvolutionPoints = 100;
        _rb = GetComponent<Rigidbody2D>();
        healthBar.GetComponent<HealthBar>().SetMaxHealth(_maxHealth);
        evolutionBar.GetComponent<EvolutionBar>().SetMaxEvolution(_maxEvolutionPoints);
        baseForm.SetActive(true);
        secondForm.SetActive(false);
        thirdForm.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        // Thresholds 33 and 66 each add 1 run speed and 50 max health once; since tier 3 sits in
        // the else branch, a jump from 0 to 70 points reaches tier 2 on one frame and tier 3 on
        // the next.
        if (evolutionPoints >= 33 && !_tier2 && !_tier3)
        {
            _tier2 = true;
            _runSpeed += 1;
            _maxHealth += 50;
            baseForm.SetActive(false);
            secondForm.SetActive(true);
        }
        else if (evolutionPoints >= 66 && !_tier3)
        {
            _tier3 = true;
            _runSpeed += 1;
            _maxHealth += 50;
            secondForm.SetActive(false);
            thirdForm.SetActive(true);
        }
        _horizontal = Input.GetAxisRaw("Horizontal");
        _vertical = Input.GetAxisRaw("Vertical");
        healthBar.GetComponent<HealthBar>().SetHealth(_health);
        evolutionBar.GetComponent<EvolutionBar>().SetEvolution(evolutionPoints);

        if (_horizontal < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (_horizontal > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        // While an enemy collision is active, 10 damage lands each time a full second of contact
        // accumulates.
        if (_hit)
        {
            _contactTime += Time.deltaTime;
            if (_contactTime >= 1)
            {
                TakeDamage(10);
                _contactTime = 0;
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
    }
    
    private void FixedUpdate()
    {
        // Above the run speed, velocity is only scaled down and input is ignored for that step;
        // otherwise input sets it directly, e.g. diagonal input gives 4 * 1.414 ≈ 5.66, which the
        // following step scales back to 4.
        if (_rb.velocity.magnitude > _runSpeed)
        {
            _rb.velocity = _rb.velocity.normalized * _runSpeed;
        }
        else
        {
            _rb.velocity = new Vector2(_horizontal * _runSpeed, _vertical * _runSpeed);
        }
        // Eat runs on every physics step while the button is held, not once per click.
        if (Input.GetMouseButton(0))
        {
            Eat();
        }
    }

    public void TakeDamage(int damage)
    {
        _health -= damage;
        if (_health <= 0)
        {
            SceneManager.LoadScene(4);
        }
    }

    public void Eat()
    {
        if (_target != null)
        {
            if (_target.tag == "Enemy")
            {
                // Healing adds 25 clamped to the max, e.g. 90 becomes 100, and evolution adds 5
                // clamped to 100, so tier 2 takes 7 enemies (35) and tier 3 takes 14 (70).
                if (_health < _maxHealth)
                {
                    _health += 25;   
                    if (_health > _maxHealth)
                    {
                        _health = _maxHealth;
                    }
                }
                if (evolutionPoints < _maxEvolutionPoints)
                {
                    evolutionPoints += 5;
                    if (evolutionPoints > _maxEvolutionPoints)
                    {
                        evolutionPoints = _maxEvolutionPoints;
                    }
                }

                _target.GetComponent<DeathUpdate>().OnDeath();
            }
            else if (_tier2 && _target.tag == "Barricade")
            {
                _target.SetActive(false);
            }
            // Clearing the target makes each recorded object consumable once until a contact
            // callback records it again.
            _target = null;
        }
    }

    /// <summary>
    /// Any object staying in the trigger becomes the target, overwriting the previous one; exiting
    /// clears it only for enemies.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag != null)
        {
            _target = collision.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            _target = null;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag != null)
        {
            _target = collision.gameObject;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            _target = collision.gameObject;
            TakeDamage(10);
        }
        else if (collision.gameObject.tag == "Enemy")
        {
            _hit = true;
        }
    }
    

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            _hit = false;
        }
    }
}
