/*
 * Plays the scrolling credits. Each non-empty entry in the credits list becomes a copy of
 * creditObj stacked below the screen and parented here. This object moves upward each frame until
 * the last copy passes the top or the player escapes. Start builds the copies and keeps Update
 * disabled. CreditsSequence starts the music and reveals a fixed credit before enabling scrolling,
 * and FinishSequence fades out and loads the main menu. The static enteringFromFinale flag gives a
 * white start and turns off skipping and speed-up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuCredits : MonoBehaviour {

    /// <summary>
    /// Static, so a value set before this scene loads is still there in Start. FinishSequence
    /// resets it.
    /// </summary>
    public static bool enteringFromFinale = false;

    /// <summary>
    /// One row of the credits: a name with a title and an optional link, an empty spacer, or a
    /// heading whose text is kept in name.
    /// </summary>
    private class CreditEntry
    {
        public string name;
        public string title;
        public string link;
        public bool empty;
        public bool isTitle;

        public CreditEntry(string name, string title, string link = "")
        {
            this.name = name;
            this.title = title;
            this.link = link;
        }

        /// <summary>
        /// Spacers spawn nothing but still take up a row of spacing in GenerateCredits.
        /// </summary>
        public CreditEntry()
        {
            this.empty = true;
        }

        public CreditEntry(string name, bool isTitle)
        {
            this.name = name;
            this.isTitle = isTitle;
        }
    }

    /// <summary>
    /// Built by a field initializer as the component is created, so the localized headings and
    /// roles use the language that is active at that moment.
    /// </summary>
    private List<CreditEntry> credits = new List<CreditEntry>
    {
        new CreditEntry("Alex Carter", Localization.LocalizeText("Consulted Designer"), string.Empty),
        new CreditEntry("Sam Porter", Localization.LocalizeText("Musician"), string.Empty),
        new CreditEntry(),
        new CreditEntry(),
        new CreditEntry(),

        new CreditEntry(Localization.LocalizeText("LOCALIZATION TEAM"), true),
        new CreditEntry("@translator_fr", "Français", string.Empty),
        new CreditEntry("Marco Bianchi", "Italiano", string.Empty),
        new CreditEntry("Paolo Russo", "Italiano", string.Empty),
        new CreditEntry("Max Becker", "Deutsch","@translator_de"),
        new CreditEntry("Pablo Ortega", "Español",string.Empty),
        new CreditEntry("Rafael Souza", "Português",string.Empty),
        new CreditEntry("Lars Holm", "Dansk",string.Empty),
        new CreditEntry("Emre Kaya", "Türkçe",string.Empty),
        new CreditEntry("Piotr Nowak", "Polski",string.Empty),
        new CreditEntry("Joost Bakker", "Nederlands",string.Empty),
        new CreditEntry("Pieter de Vries", "Nederlands",string.Empty),
        new CreditEntry("Ivan Petrov", "Pусский",string.Empty),


        new CreditEntry(),
        new CreditEntry(),

        new CreditEntry(Localization.LocalizeText("PLAYTESTERS"), true),
        new CreditEntry("Nina Foster", string.Empty, string.Empty),
        new CreditEntry("Alex Carter", string.Empty, string.Empty),
        new CreditEntry("Sam Porter", string.Empty, string.Empty),
        new CreditEntry("Paul Grant", string.Empty, string.Empty),
        new CreditEntry("Henri Dubois", string.Empty, string.Empty),
        new CreditEntry("Mark Ellis", string.Empty, string.Empty),
        new CreditEntry("Rory Flynn", string.Empty, string.Empty),
        new CreditEntry("Clara Lind", string.Empty, string.Empty),
        new CreditEntry("Owen Price", string.Empty, string.Empty),
        new CreditEntry("Maria Hale", string.Empty, string.Empty),
        new CreditEntry("Neil Barnes", string.Empty, string.Empty),
        new CreditEntry("Kyle Brandt", string.Empty, string.Empty),
        new CreditEntry("Victor Lane", string.Empty, string.Empty),
        new CreditEntry("Ryan Webb", string.Empty, string.Empty),
        new CreditEntry("Hugo Marsh", string.Empty, string.Empty),
        new CreditEntry("Colin Reyes", string.Empty, string.Empty),
        new CreditEntry("Ben Hardy", string.Empty, string.Empty),
        new CreditEntry("Ken Sato", string.Empty, string.Empty),
        new CreditEntry("Wei Lin", string.Empty, string.Empty),
        new CreditEntry("Eric Dunn", string.Empty, string.Empty),
        new CreditEntry("Glen Foley", string.Empty, string.Empty),
        new CreditEntry("Liam Ashford-Cole", string.Empty, string.Empty),
        new CreditEntry("Jack Rowe", string.Empty, "(No Relation)"),
        

        new CreditEntry(),
        new CreditEntry(),
        new CreditEntry(Localization.LocalizeText("FONTS"), true),
        new CreditEntry("'Crumbled Pixels'", "Rosa Lopez", "http://www.dafont.com/crumbled-pixels.font"),
        new CreditEntry("'Mail Ray Stuff'", "Hank Morrow", "http://fonts.example/font-author-b"),
        new CreditEntry("'04b_30'", "Kenji Tanaka", "http://www.fontpalace.com/font-details/04b_30/"),
        new CreditEntry(),
        new CreditEntry(),
        new CreditEntry(Localization.LocalizeText("SOUND EFFECTS"), true),
        new CreditEntry("'whee_whistle'", "Carl Boyd and Tony Reid", "http://sounds.example/people/author1/sounds/88663/"),
        new CreditEntry("'WooshToHit_04'", "Oleg Smirnov", "http://sounds.example/people/author2/sounds/262682/"),
        new CreditEntry("'Creature Roar 1'", "Nathan Cole", "http://sounds.example/people/author3/sounds/195568/"),
        new CreditEntry("'FIREPLACE'", "Diego Marin", "http://sounds.example/people/author4/sounds/234288/"),
        new CreditEntry("'Heartbeat Fast'", "Frank Hill", "http://sounds.example/people/author5/sounds/254366/"),
        new CreditEntry("'TV Glitch 2'", "Roy Meyer", "http://sounds.example/people/author6/sounds/45601/"),
        new CreditEntry("' Church Bells, ... 25th December Christmas'", "bellsound42", "http://sounds.example/people/bellsound42/sounds/212037/"),
        new CreditEntry("'Steel bar instrument'", "steelplayer7", "http://sounds.example/people/steelplayer7/sounds/122682/"),
        new CreditEntry("'Kalgoorlie Wind #4'", "windrecorder3", "http://sounds.example/people/windrecorder3/sounds/180235/"),
        new CreditEntry(),
        new CreditEntry("Most Bleep-Bloop Sounds", "BFXR", "http://www.bfxr.net/"),
        
        new CreditEntry(),
        new CreditEntry(),
        new CreditEntry(),
        new CreditEntry(),
        new CreditEntry(Localization.LocalizeText("THANK YOU FOR PLAYING!"), true),
    };

    /// <summary>
    /// The spawned rows in list order. Update treats the last one as the end of the credits, so the
    /// list must produce at least one non-empty entry.
    /// </summary>
    private List<GameObject> creditObjects = new List<GameObject>();

    [SerializeField]
    private Animation fadeScreen;

    [SerializeField]
    private GameObject zenlebexCredit;

    [SerializeField]
    private GameObject creditObj;

    [SerializeField]
    private Color titleColor;

    /// <summary>
    /// The spacing is in world units between rows. The speeds are in units per second, for normal
    /// play and for when Space is held.
    /// </summary>
    private float creditSpacing = 2.5f;
    private float speed = 3f;
    private float fastSpeed = 6f;

    void Start()
    {
        if (enteringFromFinale)
        {
            fadeScreen.GetComponent<SpriteRenderer>().color = Color.white;
        }
        // Scrolling stays off until CreditsSequence re-enables it about 2.5 seconds later.
        this.enabled = false;
        GenerateCredits();
        StartCoroutine(CreditsSequence());
        fadeScreen.Play();
        
    }

    private void GenerateCredits()
    {
        int count = 0;
        foreach (CreditEntry entry in credits)
        {
            // count rises for every entry, empty or not, so spacers leave gaps. The sixth entry,
            // for example, lands at y = −8 − 6 × 2.5 = −23.
            count++;
            if (!entry.empty)
            {
                GameObject newGuy = Instantiate(creditObj) as GameObject;
                newGuy.SetActive(true);
                // Positioned in world space before parenting, so later moving this transform
                // scrolls every row together.
                newGuy.transform.position = new Vector2(0f, -8f - count * creditSpacing);
                if(entry.isTitle)
                {
                    // Only the name text takes the heading colour, since headings keep their text
                    // in name.
                    newGuy.transform.GetChild(1).GetComponent<TextMesh>().color = titleColor;
                }
                // The child order matters: child 0 shows the title, child 1 the name and child 2
                // the link.
                newGuy.transform.GetChild(0).GetComponent<TextMesh>().text = entry.title;
                newGuy.transform.GetChild(1).GetComponent<TextMesh>().text = entry.name;
                newGuy.transform.GetChild(2).GetComponent<TextMesh>().text = entry.link;
                newGuy.transform.parent = this.transform;
                creditObjects.Add(newGuy);
            }
        }
    }

	private IEnumerator CreditsSequence()
    {
        yield return new WaitForSeconds(1f);
        AudioController.Instance.CrossFadeLoop("main_menu", 1f, .5f, 1f);
        zenlebexCredit.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        this.enabled = true;
    }
    private void Update()
    {
        if (PauseMenu.paused)
            return;
        float rate = speed;
        // Space doubles the speed only when the player did not arrive from the finale.
        if(!enteringFromFinale && Input.GetKey(KeyCode.Space))
        {
            rate = fastSpeed;
        }
        transform.position += new Vector3(0f, rate * Time.deltaTime, 0f);
        // Ends once the last row rises above y 7. Disabling this component stops Update, so
        // FinishSequence starts only once.
        if(creditObjects[creditObjects.Count - 1].transform.position.y > 7f)
        {
            StartCoroutine(FinishSequence());
            this.enabled = false;
        }
        else if (!enteringFromFinale && Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(FinishSequence());
            this.enabled = false;
        }

    }

    private IEnumerator FinishSequence()
    {
        AudioController.Instance.FadeOutLoop();
        this.fadeScreen.Play("purewhite_fadein");
        yield return new WaitForSeconds(1.5f);
        // Reset before loading, so the next visit to the credits behaves normally unless the flag
        // is set again.
        enteringFromFinale = false;
        Application.LoadLevel("main_menu");
    }

}
