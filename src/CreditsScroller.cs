/*
 * Builds a vertical column of text objects from a fixed list of credit lines, then moves the whole
 * column upward on every frame the game is not paused. Awake creates the lines once and then calls
 * Reset. Reset puts the column back at its starting local position, hides the back button and
 * starts a timer that shows the button again after 5.5 seconds. Reset is public, so the roll can
 * be restarted without building the lines again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreditsScroller : MonoBehaviour
{
    public GameObject textObject;
    public GameObject backButton;
    /// <summary>
    /// World units per second that the column rises. At 12.5, the column has moved 68.75 units by
    /// the time the back button appears.
    /// </summary>
    private float speed = 12.5f;
    /// <summary>
    /// Each entry becomes one text object, in this order. The single-space entries show as empty
    /// rows that separate the groups.
    /// </summary>
    private List<string> credits = new List<string>
    {
        "Producer - Stan Tehdvil",
        "Project Manager - Beelze Bub",
        " ",
        " ",
        "Business Manager - Al Capone",
        "Marketing Manager - Joseph Stalin",
        "Lead Game Programmer - Dracula",
        "Associate Producer - Pol Pot",
        "Lead Artist - Vladimir the Impaler",
        "Original Story - Joseph Goebbels",
        " ",
        " ",
        "Programming:",
        "Josef Mengele",
        "Osama Bin Laden",
        "Maximilien Robespierre",
        "Kim Il Sung",
        " ",
        " ",
        "2D Artists:",
        "Ayatollah Ruhollah Khomeini",
        "Attila the Hun",
        "Ivan the Terrible",
        "Mao Zedong",
        " ",
        " ",
        "Writers:",
        "Tomas de Torquemada",
        "Leopold II",
        "Otto Eichmann",
        "King Henry IIX",
        " ",
        " ",       
        "Designers:",
        "Nero",
        "Oliver Cromwell",
        "Benito Mussolini",
        " ",
        " ",
        "Music and Sound FX:",
        "Emperor Hirohito",
        "Caligula",
        "Genghis Khan",
        " ",
        " ",
        "Programming Support:",
        "Tamerlane the Great",
        "Qi Shi Huang",
        "Sadam Hussein",
        " ",
        " ",
        "Beta Testers:",
        "Queen Mary I",        
        "Reinhard Heydrich",
        "Heinrich Himmler",
        " ",
        "All rights reserved",        
        "Satantech Incorporated",
    };

    void Awake()
    {
        GenerateCredits();

        Reset();
    }

    public void Reset()
    {
        // Stopping first means a second call to Reset cancels the pending reveal. Only one timer
        // runs at a time, so an older call can't make the button appear early.
        StopAllCoroutines();
        StartCoroutine(RevealBackButton());

        backButton.SetActive(false);

        transform.localPosition = new Vector2(0f, 0f);
    }

    IEnumerator RevealBackButton()
    {
        yield return new WaitForSeconds(5.5f);

        TicketManager.instance.CheckFindTicket(1);

        backButton.SetActive(true);
    }

    void Update()
    {
        if (PauseMenu.paused) { return; }

        // Moves in world space, while Reset sets the local position, so where the roll starts
        // depends on where the parent is placed.
        transform.position += new Vector3(0f, speed * Time.deltaTime, 0f);
    }

    void GenerateCredits()
    {
        for (int i = 0; i < credits.Count; i++)
        {
            // Each row is a clone of the template. It is switched on in case the template itself
            // sits inactive in the scene.
            var txt = Instantiate(textObject);

            txt.SetActive(true);

            txt.GetComponent<TriText>().ChangeText(credits[i]);

            txt.transform.parent = transform;

            txt.transform.position = transform.position;

            // Rows are stacked 0.75 units apart below the scroller's position. For example, entry
            // 10 starts 7.5 units below the first.
            txt.transform.position -= new Vector3(0f, 0.75f * i, 0f);
        }
    }
}
