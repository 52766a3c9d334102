/*
 * Moves a spawned projectile in a fixed direction on the z = 0 plane, rotated to face that
 * direction, and destroys it on contact with anything not tagged Enemy.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    private float moveSpeed = 30f;
    private Vector3 _shootDir;

    public void Setup(Vector3 shootDir)
    {
        _shootDir = shootDir;
        transform.eulerAngles = new Vector3(0, 0, GetAngleFromVectorFloat(shootDir));
    }

    private void FixedUpdate()
    {
        transform.position += _shootDir * moveSpeed * Time.deltaTime;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag != "Enemy")
        {
            Destroy(gameObject);
        }
    }

    private float GetAngleFromVectorFloat(Vector3 dir)
    {
        dir = dir.normalized;
        // Atan2 gives -180..180 degrees; negatives are shifted into 0..360, so (0, -1) gives 270.
        float n = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        if (n < 0) n += 360;
        return n;
    }
}
