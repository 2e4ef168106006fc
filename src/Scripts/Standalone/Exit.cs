using UnityEngine;


namespace Belnevo.LaughterAssault
{
    public class Exit : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Quits only in a built player; the editor ignores this call.
                Application.Quit();
            }
        }
    }
}
