using UnityEngine;

public class playerMovingScript : MonoBehaviour
{
    private Rigidbody rb;
    private Vector3 movement;
    public float speed = 5f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        //Gets WASD comp
        movement.x = Input.GetAxisRaw("Horizontal");
        // Y is kept at zero so diagonals are not faster: (1,0,1) normalizes to about (0.71,0,0.71)
        // before scaling by speed.
        movement.y = 0;
        movement.z = Input.GetAxisRaw("Vertical");

        //Normalizes the travel velocity
        movement = movement.normalized * speed;
    }

    /// <summary>
    /// Input is read in Update, but the move is applied at the fixed physics step.
    /// </summary>
    private void FixedUpdate()
    {
        //moves the object a certain amount based on time and rigidbody position
        rb.MovePosition(rb.position + movement * Time.fixedDeltaTime);
    }
}
