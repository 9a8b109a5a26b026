/*
 * Holds a scrolling chat log drawn onto a fixed set of TextMesh lines, with an optional text field
 * for player input. Incoming text is localized, wrapped to the line width and coloured where it
 * carries "<R>". Each line is stored newest-first in messages and, when chatSaveID is set,
 * appended to a saved string that DisplaySavedLines later replays. Update sends each entered line
 * to the log and to any screen or processor that handles it, and moves the view with the mouse
 * wheel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChatBox : MonoBehaviour
{
    private const char STRING_DELIMITER = '|';

    [SerializeField]
    private GameObject messageProcessor;

    [SerializeField]
    private GameData.SavedStringID chatSaveID;

    [SerializeField]
    private bool autoDisplaySavedMessages;

    [SerializeField]
    private int maxCharsPerLine = 30;

    [SerializeField]
    private bool localizeExactText;

    [Multiline]
    public string initialLines = string.Empty;

    public List<TextMesh> lines = new List<TextMesh>();
    public List<string> messages = new List<string>();

    public TextMeshField field;

    private int scrollIndex;

    static public ChatBox instance;

    public int commandCount = 0;

    void Awake()
    {
        // The last ChatBox to wake becomes the static instance.
        instance = this;
        var trans = transform.FindChild("Window");
        if (trans != null)
        {
            for (int i = 0; i < trans.childCount; i++)
            {
           
                // Expects the children of Window to be named text1, text2 and so on, one per
                // child. lines[0] is text1.
                lines.Add((trans.FindChild("text" + (i + 1)).GetComponent<TextMesh>()));
                lines[i].text = string.Empty;
                lines[i].richText = true;
            }
        }
        if (transform.FindChild("TextField"))
        {
            field = transform.FindChild("TextField").GetComponent<TextMeshField>();
            field.Reset();
        }
    }

    void Start()
    {
        if (initialLines != string.Empty)
        {
            AddMessage(initialLines);
        }
        if (autoDisplaySavedMessages)
        {
            DisplaySavedLines();
        }
    }

    public void DisplaySavedLines()
    {
        Clear();
        initialLines = string.Empty;
        List<string> savedLines = new List<string>(GameData.savedStrings[chatSaveID].Split(STRING_DELIMITER));
        //the last index will always be empty because the last character is the delimiter
        savedLines.RemoveAt(savedLines.Count - 1);
        //reset the lines
        GameData.savedStrings[chatSaveID] = string.Empty;
        // The saved string was emptied first because AddMessage appends each replayed line back
        // onto it. Without that reset, every replay would double the saved text.
        foreach (string line in savedLines)
        {
            AddMessage(line);
        }
    }

    public void DisplayMessages()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            TextMesh text = lines[i];
            // lines[i] shows messages[i + scrollIndex]. Update keeps scrollIndex at no more than
            // messages.Count − lines.Count.
            if (i < messages.Count)
            {
                // GetComponentsInChildren includes the line's own TextMesh, so the line and any
                // copies under it show the same text.
                foreach (TextMesh inner in text.GetComponentsInChildren<TextMesh>())
                {
                    inner.text = messages[i + scrollIndex];
                }
            }
            else
                text.text = string.Empty;
        }
    }

    private void MessageToLines(string message, List<string> lines)
    {
        int maxChars;
        // When there is a text field, its MAX_LENGTH takes precedence over maxCharsPerLine.
        if (field)
        {
            maxChars = field.MAX_LENGTH;
        }
        else
        {
            maxChars = this.maxCharsPerLine;
        }
       
        // Wraps recursively. With maxChars 10 and "hello big world", the first ten characters
        // "hello big " have their last space at index 9, so "hello big" is emitted and " world"
        // fits on the next line, keeping its leading space.
        if (message.Length <= maxChars)
        {
            lines.Add(message);
            return;
        }
        int lastIndexSpace = message.Substring(0, maxChars).LastIndexOf(' ');
        // A space at index 0 is ignored and the line is cut at maxChars instead, because splitting
        // at 0 would make no progress and recurse forever.
        int indexToSplit = lastIndexSpace > 0 ? Mathf.Min(maxChars, lastIndexSpace) : maxChars;
        lines.Add(message.Substring(0, indexToSplit));
        message = message.Remove(0, indexToSplit);
        MessageToLines(message, lines);
    }

    private string LocalizeChatMessage(string unlocalizedMessage)
    {
        if (localizeExactText)
            return Localization.LocalizeText(unlocalizedMessage, false);

        // Only text after the last '>' and its space is localized. For ">> hi", the prefix is ">> "
        // and "hi" is localized. At least two characters must follow the '>'.
        if (unlocalizedMessage.Contains(">"))
        {
            int index = unlocalizedMessage.LastIndexOf('>');
            if (index + 2 <= unlocalizedMessage.Length - 1)
            {
                string playerStuff = unlocalizedMessage.Remove(index + 2);
                string toLocalize = unlocalizedMessage.Remove(0, index + 2);
                return playerStuff + Localization.LocalizeText(toLocalize, false);
            }                
        }        
        return unlocalizedMessage;
    }

    public void AddMessage(string unlocalizedMessage, bool localizeMessage = true)
    {
        string message = localizeMessage ? LocalizeChatMessage(unlocalizedMessage) : unlocalizedMessage;
        List<string> messageLines = new List<string>();
        MessageToLines(message, messageLines);
        // Wrapping runs before the tag is expanded, so "<R>" counts three characters toward the
        // width, while the added markup does not count.
        for(int i = 0; i < messageLines.Count; i++)
        { 
            if (messageLines[i].Contains("<R>"))
            {
                // "<R>" colours red from the tag to the next space after it, else to the line's end.
                // The closing tag is inserted before "<R>" is replaced, while the index still matches.
                int indexOfEndTag = messageLines[i].IndexOf(' ', messageLines[i].IndexOf("<R>"));
                if (indexOfEndTag < 0) indexOfEndTag = messageLines[i].Length;
                messageLines[i] = messageLines[i].Insert(indexOfEndTag, "</color>");
                messageLines[i] = messageLines[i].Replace("<R>", "<color=red>");
            }
        }
        foreach (string line in messageLines)
        {
            // Each wrapped line goes to index 0, so the final chunk of the newest message ends up
            // at messages[0].
            messages.Insert(0, line);

            if (chatSaveID != GameData.SavedStringID.Null)
            {
                // Every saved line ends with the delimiter, which DisplaySavedLines relies on when
                // it drops the last split entry.
                GameData.savedStrings[chatSaveID] += line + STRING_DELIMITER;
            }
        }
        // Jumps the view back to the newest messages whenever anything is added.
        scrollIndex = 0;
        DisplayMessages();
    }

    public void Clear()
    {
        foreach (TextMesh lineMesh in lines)
        {
            lineMesh.text = string.Empty;
            // Each line object must carry a RedBlueEffect. Clear leaves scrollIndex and the saved
            // string untouched.
            lineMesh.GetComponent<RedBlueEffect>().UpdateEffect();
        }
        messages.Clear();
    }

    void Update()
    {
        if (PauseMenu.paused)
            return;
        if (Input.GetKeyDown(KeyCode.Return) && field != null && field.entryMode && field.GetText() != string.Empty)
        {
            GameData.AppendPlayerInput(field.GetText());
            // Added here without localization. If this line is saved and later replayed,
            // LocalizeChatMessage keeps the ">> " prefix and localizes only what follows it.
            string ourMessage = ">> " + field.GetText();
            AddMessage(ourMessage, false);
            field.Reset();
            if (OSScreen.instance)
            {
                OSScreen.instance.ProcessMessage(this.gameObject, ourMessage);
            }
            if (ConsoleScreen.instance)
            {
                ConsoleScreen.instance.ProcessMessage(ourMessage);
            }
            if (messageProcessor)
                messageProcessor.SendMessage("ProcessMessage", ourMessage, SendMessageOptions.DontRequireReceiver);
        }

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0f && messages.Count > lines.Count)
        {
            // scrollbox right now is used for saved lines which don't have a field
            if (field == null || field.entryMode)
            {
                // Scrolling the wheel forward raises scrollIndex toward older messages. With 8
                // messages and 5 lines, it ranges from 0 to 3.
                if (scroll < 0f && scrollIndex > 0)
                    scrollIndex--;
                else if (scroll > 0f && scrollIndex < messages.Count - lines.Count)
                    scrollIndex++;
                DisplayMessages();
            }
        }
    }
}
