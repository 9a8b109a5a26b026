/*
 * Scrolls a map under the world origin toward wherever the player clicks, turns a WorldMapPony to
 * face each move and stops it on arrival. When a node is pressed, it zooms in and starts that
 * node's level. Click targets are stored as map positions that bring the clicked point to the
 * world origin, clamped to the serialized bounds.
 */
using UnityEngine;
using System.Collections;

public class BrokenWorldMapController : MonoBehaviour
{
    public static BrokenWorldMapController instance;

    private const float CAM_MOVE_SPEED = 3f;
    private const float GOAL_REACHED_DIST = 0.1f;

    private Vector2 intendedPosition;

    [SerializeField]
    private Vector2 bottomLeftBounds;
    [SerializeField]
    private Vector2 topRightBounds;

    [SerializeField]
    private WorldMapPony pony;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (PauseMenu.paused) return;

        if (Input.GetMouseButtonDown(0))
        {
            AudioController.Instance.PlaySound("azazel_type");
            // This map position brings the clicked point to the world origin: with the map at
            // (0,0), a click at world (2,1) gives (-2,-1).
            intendedPosition = (Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The pony receives the clicked world point, so it faces toward the side of the origin
            // that was clicked. The point is passed before clamping, so the facing follows the
            // click even when the bounds cut the move short.
            pony.StartMove((Vector2)transform.position - intendedPosition);
            intendedPosition = new Vector2(Mathf.Clamp(intendedPosition.x, bottomLeftBounds.x, topRightBounds.x), Mathf.Clamp(intendedPosition.y, bottomLeftBounds.y, topRightBounds.y));
        }

        if (Vector2.Distance(transform.position, intendedPosition) > GOAL_REACHED_DIST)
        {
            transform.position = (Vector2)transform.position + (intendedPosition - (Vector2)transform.position).normalized * Time.deltaTime * CAM_MOVE_SPEED;
        }
        else
        {
            transform.position = intendedPosition;
            pony.StopMove();
        }
    }

    void OnButtonPress(GameObject button)
    {
        if (button.name.Contains("Node"))
        {
            transform.position = (Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
            pony.StopMove();
            // Disabling the component stops Update from moving the map. The coroutine started next
            // still runs to the screen switch.
            this.enabled = false;
            StartCoroutine(StartLevel(button.GetComponentInParent<WorldMapNode>().levelID));
        }
    }

    IEnumerator StartLevel(string levelID)
    {
        AudioController.Instance.PlaySound("jump2");
        transform.GetComponentInParent<LerpScale>().ScaleTo(new Vector2(2f, 2f));
        pony.JumpAnim();
        yield return new WaitForSeconds(0.75f);
        ScreenEffects.instance.Flash();
        ScreenSwitcher.instance.SwitchToScreen(levelID);
    }
}
