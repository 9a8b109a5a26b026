/*
 * Runs the scripted desktop scene in which two chat windows talk to the player: one with a trapped
 * soul and one with the antagonist. Start fills both chats with opening messages and hides them.
 * Each message the player sends arrives in ProcessMessage, which advances a progress counter for
 * that window and schedules timed replies through AddMessageDelayed. A window's input is locked as
 * soon as a message is taken, and it reopens only when a reply marked as finishing the segment is
 * delivered. These finishing replies are often sent to the other window, so the two conversations
 * must alternate. The last antagonist step forces the cursor onto the pony icon, and Update then
 * runs the exit sequence that loads the next scene.
 */
using System.Collections;
using UnityEngine;

public class OSScreen : MonoBehaviour
{
    private const string userName = "<h0peles$0uL> ";
    private const string satanName = "<1U©iF#r> ";
    private const string RED = "<color=\"#ff0000\">";
    private const string END_COLOR = "</color>";

    public static OSScreen instance;

    public OSWindow soulChat;
    public OSWindow satanChat;
    public BoxCollider2D ponyIcon;
    public GameObject gameWindow;

    /// <summary>
    /// Set once the cursor has been sent toward the pony icon. Update only watches for the overlap
    /// after this.
    /// </summary>
    private bool forcingCursor;
    /// <summary>
    /// Controls whether the next message typed in each window is handled. AddMessageDelayed shows
    /// how they reopen.
    /// </summary>
    private bool processInputSoul = true;
    private bool processInputSatan = true;

    /// <summary>
    /// Number of handled messages for each window. The value selects which switch case replies.
    /// </summary>
    private int soulProgress = 0;
    private int satanProgress = 0;
    /// <summary>
    /// Lets the antagonist answer a mention of "father" only once, separately from the input lock.
    /// </summary>
    private bool fatherResponseSent = false;

    void Awake()
    {
        instance = this;
    }
    
    void Update()
    {
        if (PauseMenu.paused) { return; }

        if (forcingCursor)
        {
            // Disabling the component stops Update, so the exit sequence starts only once even
            // though the cursor stays over the icon.
            if (ponyIcon.OverlapPoint(Cursor.instance.transform.position))
            {
                StartCoroutine(ExitSequence());
                this.enabled = false;
            }
        }
    }

    void OnButtonPress(GameObject button)
    {
        if (button.name == "Shortcut_Chat_Soul")
        {
            // Turns off the collider of the soul chat shortcut after its first press.
            button.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// Timeline after the overlap: 2 s, click and glitch; 0.5 s, boot sound and flash; 0.5 s, flash
    /// and both cameras off; 1 s, flash, cameras and game window on; 1 s, flash; 0.15 s, release
    /// the cursor and switch scene. The whole sequence takes about 5.15 seconds.
    /// </summary>
    IEnumerator ExitSequence()
    {
        yield return new WaitForSeconds(2f);

        Cursor.instance.Click();

        ScreenEffects.instance.Glitch(1f);

        yield return new WaitForSeconds(0.5f);

        AudioController.Instance.PlaySound("bootup");

        ScreenEffects.instance.Flash();

        yield return new WaitForSeconds(0.5f);

        ScreenEffects.instance.Flash();

        // GameObject.Find only returns active objects, so both cameras are looked up while they
        // are on. The references are kept so the cameras can be turned back on later.
        var cam = GameObject.Find("ScreenCamera");
        var cam2 = GameObject.Find("BackCamera");

        cam.SetActive(false);
        cam2.SetActive(false);

        yield return new WaitForSeconds(1f);

        ScreenEffects.instance.Flash();

        cam.SetActive(true);
        cam2.SetActive(true);

        gameWindow.SetActive(true);

        yield return new WaitForSeconds(1f);

        ScreenEffects.instance.Flash();

        yield return new WaitForSeconds(0.15f);

        // The forced cursor is released before the scene switch.
        Cursor.instance.StopForcing();

        SaveManager.DoSceneSwitch("game_PART2");
    }

    void Start()
    {
        // The window is found by name, so the walkthrough window has to be active when the scene
        // starts. It is filled and then hidden.
        var walk = GameObject.Find("Window_Walkthrough");

        var b = walk.GetComponentInChildren<ChatBox>();

        b.AddMessage(Localization.LocalizeText(GameStrings.GetString(GameStrings.GStrings.Part1Walkthrough)));

        walk.SetActive(false);

        var chatSatan = satanChat.GetComponentInChildren<ChatBox>();

        chatSatan.AddMessage(satanName + "Hello again");

        var chatSoul = soulChat.GetComponentInChildren<ChatBox>();

        // Backlog that is already in the soul's window when the player first opens it.
        chatSoul.AddMessage(userName + "Hello?");
        chatSoul.AddMessage(userName + "Hello?");
        chatSoul.AddMessage(userName + "Are you there?");
        chatSoul.AddMessage(userName + "Can you see these messages?");
        chatSoul.AddMessage(userName + "Please respond to me.");
        chatSoul.AddMessage(userName + "Do you speak english?");
        chatSoul.AddMessage(userName + "...");
        chatSoul.AddMessage(userName + "You must be seeing these, but you just don't care. And why would you?");
        chatSoul.AddMessage(userName + "RESPOND YOU BASTARD");
        chatSoul.AddMessage(userName + "I'm sorry, you don't deserve that.");
        chatSoul.AddMessage(userName + "Unless you have been reading all of these the whole time.");
        chatSoul.AddMessage(userName + "What was that?");
        chatSoul.AddMessage(userName + "Hello?");
        chatSoul.AddMessage(userName + "Hello?");
        chatSoul.AddMessage(userName + "Can you see this now?");
        chatSoul.AddMessage(userName + "Please respond!");
        chatSoul.AddMessage(userName + "Hello?");

        // Both chats start hidden. Replies queued for them wait in AddMessageDelayed until the
        // window is shown.
        satanChat.gameObject.SetActive(false);
        soulChat.gameObject.SetActive(false);
    }

    IEnumerator MoveCursorDelayed(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        Cursor.instance.ForceToPosition(ponyIcon.transform.position, 1.8f);

        forcingCursor = true;
    }

    /// <summary>
    /// Waits for the delay, then keeps waiting frame by frame until the chat is visible, so replies
    /// to a hidden window pile up and appear once it opens. After posting, the window's input flag
    /// is set to finishSegment. Every delivered reply sets this flag, so the reply marked true must
    /// be the last one delivered for input to reopen.
    /// </summary>
    IEnumerator AddMessageDelayed(ChatBox c, string message, float delay, bool finishSegment = false)
    {
        yield return new WaitForSeconds(delay);

        while (!c.gameObject.activeInHierarchy) {
            yield return new WaitForEndOfFrame();
        }

        c.AddMessage(message);

        // The check relies on Unity treating a destroyed object as false, which matters once the
        // soul window is destroyed in the antagonist's second step. Searching only active children
        // is enough here, because the wait above has made the chat active.
        if (soulChat && c == soulChat.GetComponentInChildren<ChatBox>()) {
            AudioController.Instance.PlaySound("soul_voice");
            processInputSoul = finishSegment;
        }
        if (satanChat && c == satanChat.GetComponentInChildren<ChatBox>()) {
            AudioController.Instance.PlaySoundWithPitch("satan_voice", 0.95f, 1f);
            processInputSatan = finishSegment;
        }
    }

    public void ProcessMessage(GameObject g, string message)
    {
        // The sender is expected to be a chat box whose parent holds the window. That window
        // decides which conversation advances.
        var parentWindow = g.transform.parent.GetComponent<OSWindow>();

        var parentChat = g.GetComponent<ChatBox>();

        var messageLower = message.ToLower();

        // Matching uses lowercase text with every ">>" removed.
        messageLower = messageLower.Replace(">>", string.Empty);

        if (parentWindow == soulChat)
        {
            // Input is locked before replying. The reply with finishSegment set to true reopens
            // it.
            if (processInputSoul == false) { return; }
            processInputSoul = false;

            soulProgress++;

            switch (soulProgress)
            {
                case 1:

                    // These are substring matches, so "nothing" counts as a greeting through "hi".
                    // Only the first word is localized.
                    if (messageLower.Contains(Localization.LocalizeText("hello").ToLower()) ||
                        messageLower.Contains("hi") ||
                        messageLower.Contains("hey") ||
                        messageLower.Contains("greetings"))
                    {
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "My prayers are answered", 0.3f));
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "Hello", 1f));
                    }
                    else
                    {
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "Hello", 0.3f));
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "Not the response I expected, but hello", 1f));
                    }

                    // Scheduled after both greetings so it is delivered last and reopens input.
                    StartCoroutine(AddMessageDelayed(parentChat, userName + "Who are you?", 2.5f, true));

                    break;

                case 2:

                    // The name is the lowercased message with spaces removed and the first letter
                    // capitalized. For example, "mary ann" becomes "Maryann".
                    GameData.playerName = messageLower.Replace(" ", string.Empty);

                    if (GameData.playerName.Length > 0)
                    {
                        var first = GameData.playerName.Substring(0, 1);

                        GameData.playerName = first.ToUpper() + GameData.playerName.Substring(1);

                        StartCoroutine(AddMessageDelayed(parentChat, userName + Localization.LocalizeText("Hello") + " " + GameData.playerName, 1.5f));

                        // At most one remark is chosen. The length test comes first, so a name
                        // longer than 12 characters never gets a name-specific reply.
                        if (GameData.playerName.Length > 12) {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "Wow, that is a mouthful", 2.5f));
                        } else if (GameData.playerName.ToLower() == "jesus" || GameData.playerName.ToLower() == "god") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "HE... will not like that name.", 2.5f));
                        } else if (GameData.playerName.ToLower() == "quorin") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "Your name is key.", 2.5f));
                        } else if (GameData.playerName.ToLower() == "chara" || GameData.playerName.ToLower() == "sans") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "You might be in the wrong game.", 2.5f));
                        } else if (GameData.playerName.ToLower() == "bojack") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "Wait... from Horsin' Around?", 2.5f));
                        } else if (GameData.playerName.ToLower() == "orlen") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "A fine name!", 2.5f));
                        } else if (GameData.playerName.ToLower() == "briska") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "A lovely name.", 2.5f));
                        } else if (GameData.playerName.ToLower() == "fennick") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "You might feel conflicted later.", 2.5f));
                        } else if (GameData.playerName.ToLower() == "lucifer") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "That name is a joke... right?", 2.5f));
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "RIGHT?", 3f));
                        } else if (GameData.playerName.ToLower() == "talvo") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "Good suggestion.", 2.5f));
                        } else if (GameData.playerName.ToLower() == "omar" || GameData.playerName.ToLower() == "bunk") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "A man must have a code...", 2.5f));
                        } else if (GameData.playerName.ToLower() == "solaire") {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "Praise the sun!", 2.5f));
                        }

                        // This extra line is only sent in English, to a player with at least one
                        // earlier playthrough.
                        if (SaveManager.GetNumPlaythroughs() > 0 && Localization.CurrentLanguage == Localization.Language.English)
                        {
                            StartCoroutine(AddMessageDelayed(parentChat, userName + "Again", 2f));
                        }

                        StartCoroutine(AddMessageDelayed(parentChat, userName + GameData.playerName + ", " + Localization.LocalizeText("I am a prisoner of this machine."), 5f));

                        StartCoroutine(AddMessageDelayed(parentChat, userName + "I do not want you to panic, but it is possible that we may share the same fate", 10f));

                        StartCoroutine(AddMessageDelayed(parentChat, userName + "I have a plan but I do not have the means to execute it", 15f));

                        StartCoroutine(AddMessageDelayed(parentChat, userName + Localization.LocalizeText("You must help me ") + GameData.playerName, 18f));

                        // At 19 seconds this reply is delivered last and carries finishSegment, so
                        // it reopens input.
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "Will you help me?", 19f, true));
                    }
                    else
                    {
                        // An empty name gets a question back. The counter is stepped back, so the
                        // next message is treated as the name again.
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "Huh?", 0.5f, true));

                        soulProgress--;
                    }
                    break;

                case 3:
                    // Opens the antagonist's window. No reply here reopens the soul's input; that
                    // happens in the antagonist's first step.
                    satanChat.gameObject.SetActive(true);
                    OSBottomBar.instance.StoreWindow(satanChat);

                    StartCoroutine(AddMessageDelayed(parentChat, userName + "What was that?", 2f));
                    break;

                case 4:

                    if (messageLower.Contains(Localization.LocalizeText("devil").ToLower()) ||
                        messageLower.Contains("lucifer") ||
                        messageLower.Contains("satan") ||
                        messageLower.Contains("demon") ||
                        messageLower.Contains("evil"))
                    {
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "Of course it is him. Do not speak to him.", 1f));
                    }
                    else
                    {
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "What? Regardless, don't message anyone else on here.", 1f));
                    }

                    StartCoroutine(AddMessageDelayed(parentChat, userName + "Now, my plan.", 4f));
                    StartCoroutine(AddMessageDelayed(parentChat, userName + "There are 3 CORE PROGRAM FILES that this entire operating system depends on.", 5.5f));
                    StartCoroutine(AddMessageDelayed(parentChat, userName + "Deleting a single one will lessen the power that HE wields. But we must delete all 3 to truly escape.", 10f));
                    StartCoroutine(AddMessageDelayed(parentChat, userName + "Do you understand me?", 18f, true));

                    break;

                case 5:

                    if (messageLower.Contains(Localization.LocalizeText("yes").ToLower()) ||
                        messageLower.Contains("yeah") ||
                        messageLower.Contains("ok") ||
                        messageLower.Contains("i do") ||
                        messageLower.Contains("i understand") ||
                        messageLower.Contains("sure"))
                    {
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "Good", 0.25f));
                    }
                    else if (messageLower.Contains(Localization.LocalizeText("no").ToLower()) ||
                        messageLower.Contains("nah") ||
                        messageLower.Contains("refuse") ||
                        messageLower.Contains("naw"))
                    {
                        StartCoroutine(AddMessageDelayed(parentChat, userName + "Seriously?", 0.25f));
                    }

                    // The finishing reply goes to the antagonist's window, so this step reopens
                    // the antagonist's input rather than the soul's. Passing true finds the chat
                    // box even while that window is hidden.
                    StartCoroutine(AddMessageDelayed(satanChat.GetComponentInChildren<ChatBox>(true), satanName + "WHO ARE YOU TALKING TO?!", 0.5f, true));

                    satanChat.Shake();

                    break;
            }
        }
        else if (parentWindow == satanChat)
        {
            // Checked before the input lock, so a mention of "father" gets its one reply even
            // while the window is locked.
            if (message.ToLower().Contains(Localization.LocalizeText("father").ToLower()) && fatherResponseSent == false)
            {
                fatherResponseSent = true;

                StartCoroutine(AddMessageDelayed(parentChat, satanName + "Father?", 0.1f));
            }

            if (processInputSatan == false) { return; }
            processInputSatan = false;

            satanProgress++;

            switch (satanProgress)
            {
                // None of the antagonist's own replies here finish the segment. The soul's
                // question at 12 seconds does, which reopens the soul's window for its fourth
                // step.
                case 1:

                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "You must feel good about yourself", 1f));
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "You hacked your way out of Pony Island", 2f));
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "The positive feedback loop for completing mundane jumping tasks wasn't engaging enough for you", 5f));
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "It was so TERRIBLE that you had to escape", 12.5f));
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "You just had to.", 14.5f));

                    StartCoroutine(AddMessageDelayed(soulChat.GetComponentInChildren<ChatBox>(true), userName + "Who is messaging you?", 12f, true));
                    break;
                
                case 2:
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "You are so arrogant", 1f));
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "I have been making changes to Pony Island", 2f));
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "We will see what you think of it this time", 5f));

                    StartCoroutine(AddMessageDelayed(soulChat.GetComponentInChildren<ChatBox>(true), userName + "I asked you not to talk to him.", 7f));

                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "Enough of that", 9f));

                    StartCoroutine(AddMessageDelayed(soulChat.GetComponentInChildren<ChatBox>(true), userName + "Hey, wait!", 9.5f));

                    // The soul window is destroyed at 10.5 s, after the last message scheduled for
                    // it at 9.5 s.
                    Destroy(soulChat.gameObject, 10.5f);

                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "You are mine now", 12.5f));
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "Say 'yes master'", 13.5f, true));

                    // Pre-fills the input field with the localized phrase plus a trailing space,
                    // ready for the player to send.
                    parentChat.field.ForceText(Localization.LocalizeText("yes master").ToLower() + " ");
                    break;

                case 3:
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "Thank you", 0.5f));

                    // Two and a half seconds later the cursor is forced to the pony icon. The
                    // replies at 4, 6 and 9 seconds run on their own timers, separate from the
                    // cursor move.
                    StartCoroutine(MoveCursorDelayed(2.5f));
                    
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "We will see if you're too good for my game this time", 4f));
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "We will see", 6f));
                    StartCoroutine(AddMessageDelayed(parentChat, satanName + "Welcome back", 9f));
                    break;
            }
        }
    }
}
