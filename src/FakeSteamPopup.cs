/*
 * Shows an in-game popup styled as a Steam chat notification, which presents a given message as
 * coming from one of the player's Steam friends, with that friend's small avatar. Initialize picks
 * the friend and builds the avatar sprite. ShowMessage restarts the popup animation, plays a sound
 * and writes the name and message as colored rich text. Outside a Steam build, or before Steam is
 * initialized, no friend is found. The name then falls back to a fixed placeholder, and the avatar
 * renderer keeps whatever sprite it already had.
 */
using Steamworks;
using UnityEngine;

public class FakeSteamPopup : MonoBehaviour
{
    private const string PROFILE_COLOR = "509BB9FF";
    private const string TITLE_COLOR = "787878FF";
    private const string MESSAGE_COLOR = "909090FF";

    public static FakeSteamPopup instance;

    #region System

    [SerializeField]
    private TextMesh nameText;

    [SerializeField]
    private TextMesh messageText;

    [SerializeField]
    private SpriteRenderer avatarSprite;

    [SerializeField]
    private Animation popupAnim;

    #endregion

    /// <summary>
    /// A Steam ID of zero means no friend was found.
    /// </summary>
    private CSteamID currentFriend;
    private Sprite currentFriendAvatar;

    private void Awake()
    {
        instance = this;
    }

    public void Initialize()
    {
        currentFriend = GetFirstOnlineSteamFriend();

        currentFriendAvatar = GetSteamFriendAvatar(currentFriend);
    }

    public void ShowMessage(string message)
    {
        // Tries the friend lookup again if Initialize found nobody. The avatar is only ever built
        // by Initialize, so a friend found here shows with the existing sprite.
        if (currentFriend.m_SteamID == 0)
        {
            currentFriend = GetFirstOnlineSteamFriend();
        }

        // Stopping before playing makes a popup that is already showing restart from its first
        // frame.
        popupAnim.Stop();
        popupAnim.Play();
        AudioController.Instance.PlaySound("steam_popup");

        string name = currentFriend.m_SteamID != 0 ? SteamFriends.GetFriendPersonaName(currentFriend) : "FriendlyStranger";

        DisplayText(name, message);

        if (currentFriendAvatar != null) {
            avatarSprite.sprite = currentFriendAvatar;
        }
    }

    private void DisplayText(string name, string message)
    {
        // The name and the localized "says:" get separate colors on one line. The message gets a
        // third color on its own text mesh.
        nameText.text = "<color=#" + PROFILE_COLOR + ">" + name + "</color> " + "<color=#" + TITLE_COLOR + ">" + Localization.LocalizeText("says:") + "</color>";

        messageText.text = "<color=#" + MESSAGE_COLOR + ">" + message + "</color>";
    }

    private Sprite GetSteamFriendAvatar(CSteamID id)
    {
        if (ScriptDefines.STEAM_BUILD && SteamManager.Initialized)
        {
            int iImage = SteamFriends.GetSmallFriendAvatar(id);

            int AvatarSize = 32;

            int sizeInBytes = (4 * AvatarSize) * AvatarSize * 2;

            byte[] image = new byte[sizeInBytes];

            bool success = SteamUtils.GetImageRGBA(iImage, image, sizeInBytes);

            if (success)
            {
                Texture2D newTex = new Texture2D(AvatarSize, AvatarSize);

                Color32[] pix = new Color32[AvatarSize * AvatarSize];

                // Each pixel takes four consecutive bytes in R, G, B, A order, so pixel j reads
                // bytes 4j to 4j+3. Only the first 32 × 32 × 4 = 4096 bytes are used.
                for (int j = 0; j < pix.Length; j++)
                {
                    Color32 color32 = new Color32(image[j * 4], image[j * 4 + 1], image[j * 4 + 2], image[j * 4 + 3]);

                    pix[j] = color32;
                }

                newTex.SetPixels32(pix);
                newTex.Apply();

                // The sprite covers the whole 32 by 32 texture, with its pivot at the center.
                return Sprite.Create(newTex, new Rect(0, 0, newTex.width, newTex.height), new Vector2(0.5f, 0.5f));
            }
        }

        return null;
    }

    private CSteamID GetFirstOnlineSteamFriend()
    {
        if (ScriptDefines.STEAM_BUILD && SteamManager.Initialized)
        {
            // Walks the immediate friend list in index order and returns the first friend whose
            // state is Online. If no friend is online, the last friend is returned, so any
            // non-empty list yields someone. With zero friends the loop never runs and the zero ID
            // is returned.
            int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);

            for (int i = 0; i < friendCount; i++)
            {                
                CSteamID friendId = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);

                EPersonaState state = SteamFriends.GetFriendPersonaState(friendId);

                if (state == EPersonaState.k_EPersonaStateOnline || i == friendCount - 1) {
                    return friendId;
                }
            }
        }

        return default(CSteamID);
    }
}
