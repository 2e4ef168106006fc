using Belnevo.LaughterAssault;
using UnityEngine;
using UnityEngine.AI;

public class Run : MonoBehaviour
{
    NavMeshAgent agent;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // The agent does not turn the model; it only moves it toward a fixed point.
        agent.updateRotation = false;
        agent.destination = new Vector3(-30, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
