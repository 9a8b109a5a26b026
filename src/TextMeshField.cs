using UnityEngine;

/// <summary>
/// An object that has a text mesh component and a sprite renderer, and displays a given number of characters.
/// Used mostly on the ticket claiming screen.
/// </summary>
public class TextMeshField : MonoBehaviour {
	/// <summary>
	/// The maximum number of characters this text field can have.
	/// </summary>
	public int MAX_LENGTH = 31;
	/// <summary>
	/// Does the field only display numeric characters?
	/// </summary>
	public bool numericOnly;
	public bool entryMode = true;
	/// <summary>
	/// Color of the field when selected.
	/// </summary>
	public Color selectedColour;
	/// <summary>
	/// Color of the field when not selected.
	/// </summary>
	public Color idleColour;

	private TextMesh text;
	private TextMesh text2;
	private string forcedText = string.Empty;
	private bool forceText;
	[SerializeField]
	private bool forceCaps;
	private Transform blinkingCursor;

	private void Awake() {
		text = transform.FindChild("text").GetComponent<TextMesh>();
		if (transform.FindChild("textLine2")) {
			text2 = transform.FindChild("textLine2").GetComponent<TextMesh>();
		}
		blinkingCursor = transform.FindChild("_");
		if (blinkingCursor && !entryMode) {
			blinkingCursor.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Gets the current text.
	/// </summary>
	public string GetText() {
		// If the text is forced, return that instead.
		if (forceText) {
			return forcedText;
		}

		// Return the current text concatenated with the text on the second line (if it holds text) with a space in between.
		return text.text + (text2 == null || text2.text == string.Empty ? string.Empty : " " + text2.text);
	}

	/// <summary>
	/// Reset the field by clearing all the text.
	/// </summary>
	public void Reset() {
		if (text) {
			text.text = string.Empty;
			text.GetComponent<RedBlueEffect>().UpdateEffect();
		}
		if (text2) {
			text2.text = string.Empty;
			text2.GetComponent<RedBlueEffect>().UpdateEffect();
		}
	}

	/// <summary>
	/// Forces the field to display a certain text.
	/// </summary>
	/// <param name="text">The text to force.</param>
	public void ForceText(string text) {
		forcedText = text;
		forceText = true;
	}

	private void Update() {
		// Return without doing anything when game paused.
		if (PauseMenu.paused) {
			return;
		}

		// Clicks anywhere on screen count, so clicking outside the collider leaves entry mode.
		Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Did we left-click?
		if (Input.GetMouseButtonDown(0)) {
			bool prevMode = entryMode;
			// Check by the field collider bounds to determine if this field was clicked.
			entryMode = GetComponent<Collider2D>().OverlapPoint(mousePos);
			// If entry mode started, set to selected color.
			if (!prevMode && entryMode) {
				if (transform.FindChild("tfield")) {
					transform.FindChild("tfield").GetComponent<SpriteRenderer>().color = selectedColour;
				}
				if (blinkingCursor) {
					blinkingCursor.gameObject.SetActive(true);
				}
			}
			// Set to idle color if this field is not selected.
			if (prevMode && !entryMode) {
				if (transform.FindChild("tfield")) {
					transform.FindChild("tfield").GetComponent<SpriteRenderer>().color = idleColour;
				}
				if (blinkingCursor) {
					blinkingCursor.gameObject.SetActive(false);
				}
			}
		}

		// Check for full keyboard input if this field is selected.
		if (entryMode) {
			CheckForFullKeyboardInput();
		}
	}

	/// <summary>
	/// Checks for keyboard input of any kind.
	/// </summary>
	private void CheckForFullKeyboardInput() {
		// Check for delete characters and... delete them.
		CheckForDeleteCharacters();

		// Check if any key was pressed.
		if (Input.inputString != "\b" && Input.inputString != "\n" && Input.inputString != "\r") {
			string charAdd = Input.inputString;
			// If the text is forced to a certain text, make sure the character added is the one it should be.
			if (forceText && charAdd != string.Empty) {
				// With forced text each keystroke is replaced by the next forced character, taken
				// from the first line's length; once that reaches the forced length nothing more
				// is added. inputString can hold several characters per frame, but only one forced
				// character is added.
				if (text.text.Length < forcedText.Length) {
					charAdd = forcedText[text.text.Length % forcedText.Length].ToString();
				} else {
					charAdd = string.Empty;
				}
			}
			if (forceCaps) {
				charAdd = charAdd.ToUpper();
			}
			if (numericOnly) {
				charAdd = new string(System.Array.FindAll(charAdd.ToCharArray(), char.IsDigit));
			}
			AddChar(charAdd);
		}
	}

	/// <summary>
	/// Adds a character to the text gameobject(s).
	/// </summary>
	/// <param name="charAdd">The character to add.</param>
	private void AddChar(string charAdd) {
		// Add to the second textmesh if first one full.
		if (text.text.Length < MAX_LENGTH) {
			text.text += charAdd;
			text.GetComponent<RedBlueEffect>().UpdateEffect();
		} else if (text2 != null && text2.text.Length < MAX_LENGTH) {
			text2.text += charAdd;
			text2.GetComponent<RedBlueEffect>().UpdateEffect();
		}
	}

	/// <summary>
	/// Checks and removes the last character from the field if the delete key or back key were pressed.
	/// </summary>
	private void CheckForDeleteCharacters() {
		// Nothing is deleted when the first line is empty, even if the second still holds text.
		if (text.text.Length > 0) {
			// Delete key?
			if (Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace)) {
				// Remove from the second textmesh if first one full and second one not empty.
				if (text.text.Length >= MAX_LENGTH && text2 != null && text2.text.Length > 0) {
					text2.text = text2.text.Remove(text2.text.Length - 1, 1);
					text2.GetComponent<RedBlueEffect>().UpdateEffect();
				} else {
					text.text = text.text.Remove(text.text.Length - 1, 1);
					text.GetComponent<RedBlueEffect>().UpdateEffect();
				}
			}
		}
	}
}
