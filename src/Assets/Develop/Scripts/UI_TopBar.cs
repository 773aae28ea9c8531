/*
 * Shows the user's coins, grouped by thousands, and the avatar sprite loaded by id, at Start and
 * whenever UpdateUserDetails is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TopBar : MonoBehaviour
{
    public Text textCoins;
    public Image imageAvatar;

    void Start()
    {
        UpdateUserDetails();
    }

    public void UpdateUserDetails()
    {
        textCoins.text = GAME.instance.user.coins.ToString("N0");
        imageAvatar.sprite = Resources.Load<Sprite>("Avatars/" + GAME.instance.user.currentAvatarId.ToString());
    }
}
