using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private float _runSpeed = 3f;
    private Rigidbody2D _rb;
    private float _horizontal;
    private float _vertical;
    // Start is called before the first frame update
    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        _horizontal = Input.GetAxisRaw("Horizontal");
        _vertical = Input.GetAxisRaw("Vertical");
    }
    
    /// <summary>
    /// Velocity comes straight from raw input each physics step, so movement stops when keys are
    /// released. Diagonals are faster: (1, 1) × 3 has a magnitude of about 4.24.
    /// </summary>
    private void FixedUpdate()
    {
        _rb.velocity = new Vector2(_horizontal * _runSpeed, _vertical * _runSpeed);
    }
}
