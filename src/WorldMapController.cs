/*
 * Moves the world map under the world origin so the player travels between connected nodes.
 * Pressing an adjacent node queues the waypoints of its path and its far end as map positions, and
 * Update works through the queue while the WorldMapPony faces each leg. Pressing the current,
 * selectable node zooms in and starts its level; returning from a level may unlock a map section.
 * The current node's name is saved in GameData so that Awake can restore it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMapController : MonoBehaviour
{
    public static WorldMapController instance;

    private const float CAM_MOVE_SPEED = 3f;
    private const float GOAL_REACHED_DIST = 0.1f;

    [HideInInspector]
    public bool isStartingLevel
    {
        get
        {
            return GetComponentInParent<LerpScale>().enabled;
        }
    }
    public List<GameObject> mapSections;

    [SerializeField]
    private WorldMapPony pony;
    [SerializeField]
    private GameObject startButton;

    private List<Vector2> intendedPath = new List<Vector2>();
    private Vector2 intendedPosition;

    [HideInInspector] public WorldMapNode currentNode;

    private bool startingLevelCoroutine;

    void Awake()
    {
        instance = this;
        for (int i = 0; i < 13; i++)
        {
            // Children must be named after the 13 enum values 0 to 12. They are appended to
            // whatever the inspector list already holds, so indexing this list by enum value lines
            // up only when the serialized list starts empty.
            mapSections.Add(transform.FindChild("" + (GMPart5.UnlockableMapSection)i).gameObject);
        }

        currentNode = GameObject.Find(GameData.savedStrings[GameData.SavedStringID.WorldMapNodeName]).GetComponent<WorldMapNode>();

        // Shifts the map so the saved node lands on the world origin, and sets the target to match
        // so that Update does not move it.
        transform.position = intendedPosition = ((Vector2)transform.position - (Vector2)currentNode.transform.position);
    }

    public void MoveToPosition(Vector2 position)
    {
        enabled = true;
        intendedPosition = position;
    }

    public void SetPosition(Vector2 position)
    {
        intendedPosition = position;
        transform.position = position;
    }

    void OnButtonPress(GameObject button)
    {
        if (button.name.Contains("Node"))
        {
            WorldMapNode node = button.GetComponentInParent<WorldMapNode>();
            bool hasReachedNode = node == currentNode;
            // Check if the map was intended to be moved
            if (!hasReachedNode)
            {
                // Only nodes joined to the current one by a path can be travelled to; a press on
                // any other node is ignored.
                WorldMapPath path = FindConnectingPath(currentNode, node);
                if (path != null)
                {
                    currentNode.SetSelectable(false);
                    DisableStartGameButton();

                    // Every queued entry is worked out from the map's present position before it
                    // moves, so all entries use the same reference.
                    intendedPath.Clear();
                    foreach (Transform wayPoint in path.GetWayPointsFrom(currentNode))
                    {
                        AddPathPosition(wayPoint.position);
                    }
                    AddPathPosition(path.GetOtherNode(currentNode).transform.position);
                    currentNode = node;
                    // The new node is saved at once, before the map has arrived there.
                    GameData.savedStrings[GameData.SavedStringID.WorldMapNodeName] = currentNode.name;

                    intendedPosition = intendedPath[0];
                    intendedPath.RemoveAt(0);
                    pony.StartMove((Vector2)transform.position - intendedPosition);
                    enabled = true;
                }
            }
            // Else, try beginning a level
            else if (!string.IsNullOrEmpty(currentNode.levelID) && currentNode.selectable && !startingLevelCoroutine)
            {
                StartCoroutine(StartLevel(currentNode.levelID));
            }
        }
    }

    public void EnableStartGameButton()
    {
        startButton.SetActive(true);
        startButton.transform.position = currentNode.transform.position;
    }

    public void DisableStartGameButton()
    {
        startButton.SetActive(false);
    }

    IEnumerator StartLevel(string levelID)
    {
        startingLevelCoroutine = true;
        AudioController.Instance.PlaySound("jump2");
        transform.GetComponentInParent<LerpScale>().ScaleTo(new Vector2(2f, 2f));
        pony.JumpAnim();
        yield return new WaitForSeconds(0.75f);
        startingLevelCoroutine = false;

        // StartKeepSequence stays on the map: it undoes the zoom and sprite, then runs the keep
        // sequence instead of switching screen.
        if (levelID != "StartKeepSequence")
        {
            ScreenEffects.instance.Flash();
            ScreenSwitcher.instance.SwitchToScreen(levelID);
        }
        else
        {
            OnReturnFromLevel();
            WorldMapScreen.instance.StartKeepReachedSequence();
        }
    }

    public void OnReturnFromLevel()
    {
        pony.ResetSprite();
        transform.GetComponentInParent<LerpScale>().ScaleTo(new Vector2(1f, 1f));

        // If the the level won unlocked a new map section, then do it
        if (currentNode != null && (int)currentNode.unlockedSection < mapSections.Count && currentNode.unlockMapSection && !mapSections[(int)currentNode.unlockedSection].activeInHierarchy)
        {
            if (GMPart5.levelSuccessFlag)
            {
                UnlockSection(currentNode.unlockedSection);
            }
        }
    }

    public void UnlockSection(GMPart5.UnlockableMapSection section)
    {
        // The progress flag is set at once; the section itself appears one second later with a
        // glitch.
        GameManager.progressFlags[section.ToString()] = true;
        StartCoroutine(WaitThenUnlockSection(section));
    }

    IEnumerator WaitThenUnlockSection(GMPart5.UnlockableMapSection section)
    {
        yield return new WaitForSeconds(1f);
        ScreenEffects.instance.Glitch(0.3f, true);
        mapSections[(int)section].SetActive(true);
    }

    private void AddPathPosition(Vector2 position)
    {
        // Converts a world point into the map position that puts that point at the world origin.
        intendedPath.Add((Vector2)transform.position - position);
    }

    private WorldMapPath FindConnectingPath(WorldMapNode node1, WorldMapNode node2)
    {
        // Returns the first path on node1 that also touches node2. These lists are filled in by
        // WorldMapPath.Start.
        foreach (WorldMapPath path in node1.paths)
        {
            if (path.node1 == node2 || path.node2 == node2)
            {
                return path;
            }
        }
        return null;
    }

    public void SetMapNodesEnabled(bool enabled)
    {
        foreach (WorldMapNode node in GetComponentsInChildren<WorldMapNode>())
        {
            node.GetComponentInChildren<BoxCollider2D>().enabled = enabled;
        }
    }

    void Update()
    {
        if (PauseMenu.paused) return;

        if (Vector2.Distance(transform.position, intendedPosition) > GOAL_REACHED_DIST)
        {
            transform.position = (Vector2)transform.position + (intendedPosition - (Vector2)transform.position).normalized * Time.deltaTime * CAM_MOVE_SPEED;
        }
        else
        {
            transform.position = intendedPosition;
            // Each point reached pops the next leg and turns the pony toward it. When the queue is
            // empty, the map stops and Update stays off until MoveToPosition is called or the next
            // node press.
            if (intendedPath.Count > 0)
            {
                intendedPosition = intendedPath[0];
                intendedPath.RemoveAt(0);
                pony.StartMove((Vector2)transform.position - intendedPosition);
            }
            else
            {
                pony.StopMove();
                this.enabled = false;

                if (!string.IsNullOrEmpty(currentNode.levelID))
                {
                    currentNode.SetSelectable(true);
                    EnableStartGameButton();
                }
            }
        }
    }
}
