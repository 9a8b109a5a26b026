/*
 * Drives a 3D pony. It has a jump with its own gravity that lands back on the starting height,
 * optional WASD movement, and trigger handling. In the hopeless soul fight variant, a boundary
 * hands the body to physics and a bottom trigger changes scene. Otherwise every trigger resets the
 * GateSpawner and is destroyed: a gate restarts the run and a goal leads to success.
 */
using UnityEngine;

public class PonyController3D : MonoBehaviour
{
    [SerializeField]
    private GateSpawner spawner;

    private const float MOVE_SPEED = 2.5f;
    private bool grounded = true;
    private float originalY;
    private float velocityY;

    [SerializeField]
    private bool isHopelessSoulFight;

    public bool movementControlsEnabled = false;

    void Start()
    {
        originalY = transform.position.y;
    }

    void OnTriggerEnter(Collider col)
    {
        if (isHopelessSoulFight)
        {
            if (col.name.Contains("boundary"))
            {
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().isKinematic = false;
                // Disabling stops Update's own motion. Trigger messages still reach disabled
                // scripts, so bottom_trigger is still handled afterwards.
                this.enabled = false;
            }
            if (col.name.Contains("bottom_trigger"))
            {
                SaveManager.DoSceneSwitch("game_PART7");
            }
        }
        else
        {
            spawner.Reset();
            if (col.gameObject.name.Contains("Gate"))
            {
                ScreenEffects.instance.Flash();
                ScreenSwitcher.instance.SwitchToScreen("PI3DStart");
            }
            else if (col.gameObject.name.Contains("Goal"))
            {
                AudioController.Instance.PlaySound("blip1");
                ScreenSwitcher.instance.SwitchToScreen("PI3DSuccess");
            }
            Destroy(col.gameObject);
        }
    }

    void Update()
    {
        if (PauseMenu.paused) return;

        if (InputManager.GetJumpButtonDown() && grounded)
        {
            grounded = false;
            // With gravity of 27.5 units/s², a launch at 15 rises about 4.1 units (15²/55) and
            // peaks after about 0.55 s.
            velocityY = 15f;
            if (AudioController.Instance)
            {
                AudioController.Instance.PlaySound("jump2");
            }
        }

        if (!grounded)
        {
            velocityY -= 55f / 2f * Time.deltaTime;
        }

        transform.position += new Vector3(0f, velocityY * Time.deltaTime, 0f);

        // velocityY stays negative after landing, so this snap runs on every grounded frame to
        // hold the pony at originalY.
        if (transform.position.y <= originalY)
        {
            transform.position = new Vector3(transform.position.x, originalY, transform.position.z);
            grounded = true;
        }

        if (movementControlsEnabled)
        {
            // Keys are checked independently, so diagonal movement runs at about 3.5 units/s (2.5
            // × √2).
            if (Input.GetKey(KeyCode.W))
            {
                transform.position += new Vector3(0, 0, Time.deltaTime * MOVE_SPEED);
            }
            if (Input.GetKey(KeyCode.S))
            {
                transform.position += new Vector3(0, 0, Time.deltaTime * -MOVE_SPEED);
            }
            if (Input.GetKey(KeyCode.A))
            {
                transform.position += new Vector3(Time.deltaTime * -MOVE_SPEED, 0, 0);
            }
            if (Input.GetKey(KeyCode.D))
            {
                transform.position += new Vector3(Time.deltaTime * MOVE_SPEED, 0, 0);
            }
        }
    }
}
