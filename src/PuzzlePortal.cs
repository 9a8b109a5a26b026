using UnityEngine;

/// <summary>
/// Portal that the pony's laser opens.
/// </summary>
public class PuzzlePortal : MonoBehaviour
{
    [SerializeField]
    private Sprite openSprite;

    public void Open()
    {
        GetComponent<SpriteRenderer>().sprite = openSprite;
        GetComponent<Collider2D>().enabled = true;
    }
}
