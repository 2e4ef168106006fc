/*
 * Records the world rotation at Start and restores it every Update, so the object never stays
 * turned.
 */
using UnityEngine;

public class KeepSteady : MonoBehaviour
{
    private Quaternion defaultRotation;

    private void Start()
    {
        defaultRotation = this.gameObject.transform.rotation; 
    }

    private void Update()
    {
        this.gameObject.transform.rotation = defaultRotation;

    }
}
