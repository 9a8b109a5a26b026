using UnityEngine;

public class CodeLine : MonoBehaviour
{
    private const float CHARACTERSIZE_ADJUST_FACTOR = 0.97f;
    public CodeProgram program;
    public enum LineType {
        Nothing,            // spacer with nothing present
        ChangeVar,          // change a variable
        BlockSlot,          // slot for a continue/jump block
        Conditional,        // for if statements
        CodeEvent,          // triggers some event
        SuccessLock,        // will not be able to exit unless a restart was not run before this is hit
        Restart,            // empty line that just functions as a restart block
        Empty,              // just an empty line
        Switch,             // clickable line that changes something (gate) when clicked
        SwitchGate          // line that can be open or closed, which can be toggled by Switch
    }
    public bool actIIIGraphics;
    public LineType type;
    public CodeBlock currentBlock;

    // ChangeVar
    public CodeVariable variable;
    public int variableMod;
    public bool resetVariable;

    // Conditional
    public enum ConditionType
    {
        Equal, NotEqual, GreaterThan, LessThan
    }
    public ConditionType conditionType;
    public bool conditionTrue;

    // CodeEvent
    public string eventID;

    // SuccessLock
    public int successIterations;

    // Switch and SwitchGate
    public int switchID;
    public bool gateOpen = false;
    public Sprite openSprite;
    public Sprite closedSprite;

    // Switch
    public bool switchIsOn = false;
    public CodeLine switchGate;
    public Sprite onSprite;
    public Sprite offSprite;

    public bool lockingBlockSlot;

    /// <summary>
    /// Runs in Awake, so the text is replaced before any Start on this object. Only non-English
    /// languages are changed.
    /// </summary>
    void Awake()
    {
        if(Localization.CurrentLanguage != Localization.Language.English)
        {
            if(type == LineType.CodeEvent)
            {
                LocalizeText lt = this.gameObject.AddComponent<LocalizeText>();
                lt.ConfigureForCodeLine();
            }
            if(type == LineType.ChangeVar || type == LineType.Conditional)
            {
                string original = GetComponent<TextMesh>().text;
                string localized = VariableLineBuilder.BuildLineText(this);
                // Rescales the characters by comparing the original text with the localized one,
                // so the longer localized text still fits.
                LocalizationUtils.AdjustCharacterSize(GetComponent<TextMesh>(), original, localized, CHARACTERSIZE_ADJUST_FACTOR);
                GetComponent<TextMesh>().text = localized;
                GetComponent<RedBlueEffect>().scaleEffect = true;
                // The red/blue effect copies the text, so it is refreshed after the text changes.
                GetComponent<RedBlueEffect>().UpdateEffect();
            }
        }
    }

    void Start()
    {
        if(type == LineType.BlockSlot && !actIIIGraphics)
        {
            // Outside the act III style, the slot sprite is made fully transparent and the line
            // blinks every half second without sound.
            GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
            BlinkingText bl = this.gameObject.AddComponent<BlinkingText>();
            bl.interval = 0.5f;
            bl.onRatio = 1.5f;
            bl.sound = false;
        }
        // Switches and gates always start off and closed, whatever values were set in the
        // inspector.
        if (type == LineType.Switch)
        {
            SetSwitchOn(false);
        }
        if (type == LineType.SwitchGate)
        {
            SetGateOpen(false);
        }
    }

    void Update()
    {
        // A click on a switch line toggles it, and its gate with it.
        if (type == LineType.Switch && !PauseMenu.paused && Input.GetMouseButtonDown(0)
            && GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
        {
            SetSwitchOn(!switchIsOn);
        }
    }

    public bool EvaluateCondition()
    {
        switch(conditionType)
        {
            case ConditionType.Equal:
                // Only Equal honours conditionTrue. When it is false, the test is inverted: value
                // 3 and mod 3 gives false. The others ignore it.
                return variable.value == variableMod && conditionTrue || variable.value != variableMod && !conditionTrue;
            case ConditionType.NotEqual:
                return variable.value != variableMod;
            case ConditionType.GreaterThan:
                return variable.value > variableMod;
            case ConditionType.LessThan:
                return variable.value < variableMod;
        }
        return false;
    }

    public void SetGateOpen(bool open)
    {
        // The state is always stored. The sprite changes only in the act III style.
        this.gateOpen = open;
        if(actIIIGraphics)
        {
            GetComponent<SpriteRenderer>().sprite = open ? openSprite : closedSprite;
        }
    }

    public void SetSwitchOn(bool on)
    {
        this.switchIsOn = on;
        // Needs switchGate assigned. The gate's open state always follows the switch.
        switchGate.SetGateOpen(on);
        if (actIIIGraphics)
        {
            GetComponent<SpriteRenderer>().sprite = on ? onSprite : offSprite;
        }
    }
}
