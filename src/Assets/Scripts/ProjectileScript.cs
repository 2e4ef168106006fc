/*
 * Flies a projectile along its forward axis, panicking Victims within panicRadius every frame
 * while in flight. On its first collision it spawns explosionPrefab at its position and destroys
 * itself.
 */
using Belnevo.LaughterAssault;
using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
    public float moveSpeed = 100f;
    public float panicRadius = 5f;
    private Camera mainCamera;
    public Rigidbody rigidbody;
    public GameObject explosionPrefab;

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
        // Velocity is set once here and not refreshed, so later physics forces can alter it.
        rigidbody.velocity = (transform.forward * moveSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        foreach (Collider c in Physics.OverlapSphere(transform.position, panicRadius))
        {
            if (c.gameObject.TryGetComponent(out Victim v))
            {
                v.Panic();
            }
        }

    }

    private void OnCollisionEnter(Collision collision)
    {
        GameObject explosion = Instantiate(explosionPrefab);
        explosion.transform.position = gameObject.transform.position;

        Destroy(gameObject);
    }
}
