/*
 * Shows one entry in a gang or friends list, in one of two modes chosen by Setup. An empty url
 * gives an in-game gang with its character sprite, level and attack button. Any other url gives a
 * friend to invite: the picture is downloaded, the sprite and attack button are hidden, and the
 * invite button is shown. onAttackPressed writes this entry's gang and character into global
 * opponent fields and opens the store. onInvitePressed sends a Facebook app request using the
 * stored token.
 */
using UnityEngine;

using System.Collections;
using GenericMenus;
using Facebook;

public class GangWarSlots_ParticipantUI : MonoBehaviour
{
    [SerializeField]
    private GM_UIRootController root;
    [SerializeField]
    private TextMesh name;
    [SerializeField]
    private TextMesh level;
    [SerializeField]
    private tk2dSprite icon;
    [SerializeField]
    private tk2dSpriteFromTexture iconTexture;

    public tk2dButton attack;
    public tk2dButton Invite;
    public GameObject divider;

    private int gangID;
    private string FBinviteToken;
    /// <summary>
    /// Overwritten by Setup with iconName. onAttackPressed passes it on as the opponent's
    /// character.
    /// </summary>
    private string characterName = "Character_01";

    public void Setup(string iconName, string nm, int lvl, int gID, string url, string token, bool div)
    {
        // url is used as an instance, so it must not be null. An empty string selects the
        // gang-member mode.
        if (url.Equals(string.Empty))
        {
            icon.SetSprite(iconName);
            level.text = lvl.ToString();
        }
        else
        {
            StartCoroutine(LoadTexture(url));
            icon.gameObject.SetActive(false);
            attack.gameObject.SetActive(false);
            Invite.gameObject.SetActive(true);
            level.text = string.Empty;
        }
        // These fields are set in both modes, so the name, gang ID and divider always reflect the
        // latest Setup call.
        FBinviteToken = token;
        name.text = nm;
        gangID = gID;
        characterName = iconName;
        divider.SetActive(div);
    }
    private IEnumerator LoadTexture(string url)
    {
        WWW www = new WWW(url);
        // Yielding a WWW resumes the coroutine only after the download finishes, so texture is
        // read from a completed request.
        yield return www; // Wait until download is done

        Texture2D texture = www.texture;
        iconTexture.renderer.material.mainTexture = texture;
    }

    public void onAttackPressed()
    {
        Constants.Opponent_Gang_ID = gangID;
        Constants.Opponent_Selected_Character = characterName;
        root.BringScreenInView(GM_UIConstants.UI_Screens.STORE);
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "AttackButton");
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "SlotScreen");
    }

    public void onInvitePressed()
    {
        // The stored invite token is the first entry of the recipient array.
        FB.AppRequest("Let's Play GangsterSlots",
                new string[3] { FBinviteToken, null, null },
                null,
                null,
                1000,
                "data",
                "Select Friends to invite to Gangsters Slots",
                delegate(FBResult response) { InviteCallback(response); });
    }

    private void InviteCallback(FBResult response)
    {
    }
}
