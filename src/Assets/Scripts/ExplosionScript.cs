/*
 * Applies a one-time area effect on spawn: each Victim within radius gets its laugh stage raised
 * and is made to panic, then the object destroys itself after explosionTime seconds.
 */
using Belnevo.LaughterAssault;
using System.Collections;
using UnityEngine;

public class ExplosionScript : MonoBehaviour
{
    public float explosionTime = 2f;
    public float radius = 10f;
    public int laughStageIncrease = 1;

    private void Start()
    {
        StartCoroutine(DelayExplosion());
        foreach(Collider c in Physics.OverlapSphere(transform.position, radius))
        {
            if (c.gameObject.TryGetComponent(out Victim v))
            {
                v.IncreaseLaughStage(laughStageIncrease);
                // This runs after the stage change, so a victim lifted out of neutral keeps its
                // smile form.
                v.Panic();
            }
        }
    }

    private IEnumerator DelayExplosion()
    {
        yield return new WaitForSeconds(explosionTime);
        Destroy(gameObject);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(this.transform.position,radius);
    }
}
