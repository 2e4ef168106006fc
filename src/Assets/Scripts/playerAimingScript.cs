using UnityEngine;

public class playerAimingScript : MonoBehaviour
{
    private Camera mainCamera;
    public GameObject parentObject;


    public float fireRate = .33f;
    public float scatter = 10;
    private float timeSinceLastShot;

    public GameObject projectilePrefab;
    public GameObject shooter;

    void Start()
    {
        mainCamera = Camera.main;
        // The check is strictly greater, so no shot fires on the first frame. After one frame's
        // increment, the first shot is allowed almost at once.
        timeSinceLastShot = fireRate;
    }

    Vector2 To2DVec(Vector3 vec)
    {
        return new Vector2(vec.x, vec.y);
    }

    /// <summary>
    /// Same cursor-facing math as PlayerBombPlacing.FaceCursor.
    /// </summary>
    void faceCursor()
    {
        //Gets the Cursor and Player's Screen Positions
        Vector2 screenPosition = To2DVec(mainCamera.WorldToScreenPoint(parentObject.transform.position));
        Vector2 mousePosition = To2DVec(Input.mousePosition);

        //Direction from cursor to player
        Vector2 direction = screenPosition - mousePosition;

        //Rotation of that direction converted to unity angle (radians to degrees)
        float angle = (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg) + 90;

        //I don't remeber why i couldn't use the rotation but for some reason i had to use localRotation????
        gameObject.transform.localRotation = Quaternion.Euler(0, 0, angle);
    }


    // Update is called once per frame
    void Update()
    {
        faceCursor();

        //Shooting
        if (Input.GetMouseButton(0) && (timeSinceLastShot > fireRate))
        {
            GameObject p = Instantiate(projectilePrefab);
            p.transform.position = shooter.transform.position;

            // Yaw is spread uniformly within plus or minus scatter around the shooter's yaw, and
            // pitch and roll are dropped. Example: yaw 90 with scatter 10 gives 80 to 100.
            float rot = shooter.transform.rotation.eulerAngles.y + UnityEngine.Random.Range(-scatter,scatter);

            p.transform.rotation = Quaternion.Euler(0,rot,0);

            timeSinceLastShot = 0;
        }
        // This also counts on the frame of a shot, so shots are spaced just over fireRate apart.
        timeSinceLastShot += Time.deltaTime;
    }
}
