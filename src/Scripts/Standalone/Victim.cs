/*
 * Drives one crowd member's state. The victim stays neutral until panicked, then flees along the
 * shortest navmesh path to an object tagged Exit, and moves through smile stages as laugh stages
 * are added. Each state has its own child form GameObject and agent speed, kept in step by
 * SetFormActive and GetSpeedByState. Reaching an exit trigger reports an escape to VictimManager.
 * Reaching smile3 reports a conversion and destroys the victim two seconds later.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Belnevo.LaughterAssault
{
    /// <summary>
    /// Stage numbers come from GetLaughStage, not from these enum values; neutral and paniced both
    /// count as stage 0.
    /// </summary>
    public enum VictimType
    {
        neutral,
        paniced,
        smile1,
        smile2,
        smile3
    };

    [RequireComponent(typeof(NavMeshAgent))]
    public class Victim : MonoBehaviour
    {
        [SerializeField] private GameObject neutralForm;
        [SerializeField] private float neutralFormSpeed;

        [SerializeField] private GameObject panicForm;
        [SerializeField] private float panicFormSpeed;

        [SerializeField] private GameObject smile1Form;
        [SerializeField] private float smile1FormSpeed;

        [SerializeField] private GameObject smile2Form;
        [SerializeField] private float smile2FormSpeed;

        [SerializeField] private GameObject smile3Form;
        [SerializeField] private float smile3FormSpeed;

        private NavMeshAgent agent;
        private GameObject[] exits;

        /// <summary>
        /// Selects which form is active and which speed the agent uses; it only changes together
        /// with SetFormActive.
        /// </summary>
        private VictimType currentType;
        private bool isPanicking;
        /// <summary>
        /// Grows only while isPanicking is set; VictimManager uses it to delay spreading panic from
        /// this victim.
        /// </summary>
        private float timeSincePanic;

        private VictimManager victimManager;

        public bool IsPanicking { get { return isPanicking; } }
        public float TimeSincePanicStart { get { return timeSincePanic; } }

        // Start is called before the first frame update
        void Start()
        {
            currentType = VictimType.neutral;

            agent = GetComponent<NavMeshAgent>();
            // The agent does not drive rotation, so the model keeps its own facing.
            agent.updateRotation = false;
            agent.speed = GetSpeedByState(currentType);

            // Exits are cached once, so objects tagged Exit that appear later are never
            // considered.
            exits = GameObject.FindGameObjectsWithTag("Exit");

            victimManager = FindObjectOfType<VictimManager>();
        }

        // Update is called once per frame
        void Update()
        {
            if (isPanicking)
            {
                timeSincePanic += Time.deltaTime;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Any trigger tagged Exit counts, whatever the victim's state.
            if (other.gameObject.CompareTag("Exit"))
            {
                victimManager.Escaped();
                Destroy(gameObject);
            }
        }

        public void Panic()
        {
            // Set on every call, including for smiling victims, who keep their smile form and
            // speed.
            isPanicking = true;

            if (currentType == VictimType.neutral)
            {
                SetFormActive(currentType, false);
                SetFormActive(VictimType.paniced, true);
                currentType = VictimType.paniced;
                agent.speed = GetSpeedByState(currentType);
            }

            GameObject chosen = null;
            float bestLength = 0f;

            // Keeps the exit with the shortest path and skips exits whose path calculation fails;
            // ties keep the earlier exit. Example: path lengths 12 then 8 choose the second exit.
            for (int i = 0; i < exits.Length; i++)
            {
                GameObject go = exits[i];
                NavMeshPath path = new NavMeshPath();

                if (agent.CalculatePath(go.transform.position, path))
                {
                    float pathLength = GetPathLength(path);
                    if (chosen == null)
                    {
                        bestLength = pathLength;
                        chosen = go;
                    }
                    else
                    {
                        if (bestLength > pathLength)
                        {
                            bestLength = pathLength;
                            chosen = go;
                        }
                    }
                }
            }

            // If no exit is reachable, the previous destination stays in place.
            if (chosen != null)
            {
                agent.destination = chosen.transform.position;
            }
        }

        public void IncreaseLaughStage(int increase)
        {
            // Zero or negative increases, and victims already at smile3, are left unchanged.
            if (increase <= 0) { return; }
            if (currentType == VictimType.smile3) { return; }

            // Panicked and neutral both count as stage 0. For example, paniced plus 1 gives
            // smile1, and smile1 plus 5 gives 6, which GetByLaughStage caps at smile3.
            int currentLaughStage = GetLaughStage(currentType);

            VictimType nextType = GetByLaughStage(currentLaughStage + increase);

            SetFormActive(currentType, false);
            currentType = nextType;
            SetFormActive(currentType, true);
            agent.speed = GetSpeedByState(currentType);

            if (currentType == VictimType.smile3) 
            {
                victimManager.Converted();
                // Removal waits two seconds, so during that time the victim stays in the scene and
                // in VictimManager's array. A second call in that window returns early at the
                // smile3 check above.
                if(this != null && this.gameObject != null) { Destroy(gameObject,2); }
            }
                
        }

        private void SetFormActive(VictimType type, bool active)
        {
            switch (type)
            {
                case VictimType.neutral:
                    neutralForm.SetActive(active);
                    break;
                case VictimType.paniced:
                    panicForm.SetActive(active);
                    break;
                case VictimType.smile1:
                    smile1Form.SetActive(active);
                    break;
                case VictimType.smile2:
                    smile2Form.SetActive(active);
                    break;
                case VictimType.smile3:
                    smile3Form.SetActive(active);
                    break;
            }
        }

        private float GetPathLength(NavMeshPath path)
        {
            // Sums the straight segments between consecutive corners, so a path with fewer than
            // two corners has length 0. Example: corners (0,0,0), (3,0,0), (3,0,4) give 3 + 4 = 7.
            float totalDistance = 0f;

            // Iterate through all corners in the path
            for (int i = 0; i < path.corners.Length - 1; i++)
            {
                Vector3 cornerA = path.corners[i];
                Vector3 cornerB = path.corners[i + 1];

                // Calculate the distance between each consecutive corner
                totalDistance += Vector3.Distance(cornerA, cornerB);
            }

            return totalDistance;
        }

        private float GetSpeedByState(VictimType type)
        {
            switch (type)
            {
                case VictimType.neutral:
                    return neutralFormSpeed;
                case VictimType.paniced:
                    return panicFormSpeed;
                case VictimType.smile1:
                    return smile1FormSpeed;
                case VictimType.smile2:
                    return smile2FormSpeed;
                case VictimType.smile3:
                    return smile3FormSpeed;
            }

            // Only reached for values outside the enum, which gives speed 0.
            return 0;
        }

        private int GetLaughStage(VictimType type)
        {
            switch (type)
            {
                case VictimType.smile1:
                    return 1;
                case VictimType.smile2:
                    return 2;
                case VictimType.smile3:
                    return 3;
            }

            // Neutral, paniced and any other value map to stage 0.
            return 0;
        }

        private VictimType GetByLaughStage(int laughStage)
        {
            if (laughStage <= 0) { return VictimType.neutral; }
            if (laughStage == 1) { return VictimType.smile1; }
            if (laughStage == 2) { return VictimType.smile2; }

            // Every stage of 3 or more maps to smile3, which caps the climb.
            return VictimType.smile3;
        }
    }
}
