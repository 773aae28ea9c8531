/*
 * Builds the avatar picker from GameData avatars and handles picking and buying. Each list item is
 * a clone of itemAvatar named by its avatar id, so other methods look items up with Find on that
 * name. Choosing an owned avatar makes it current; choosing a locked one unlocks it if the user
 * has enough coins, charges the price and rebuilds the list. SelectAvatarObject then sets the
 * imageSelected marker moving, and Update slides it over and attaches it to the current item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_AvatarSelection : MonoBehaviour
{
    public GameObject itemAvatar;
    public Sprite imageAvatarSelected;
    public Sprite imageAvatarLocked;
    public GameObject imageSelected;
    public Vector3 vTarget;
    bool isMoving;

    void OnEnable()
    {
        RefreshAvatars();     
    }

    public void SelectAvatar(GameObject avatarItem)
    {
        //Remove Selected Indicator from the prev contact
        GameObject prevContainer = itemAvatar.transform.parent.Find(GAME.instance.user.currentAvatarId.ToString()).gameObject;
        if(prevContainer != null)
        {
            prevContainer.transform.Find("Image_Status").gameObject.SetActive(false);
           
        }

        // The clicked item's name is parsed as the avatar id, so items must keep the names
        // ShowAvatars gives them.
        int avatarId = int.Parse(avatarItem.name);

        UserAvatar userAvatar = GAME.instance.user.avatarsOwned.Find(p => p.id == avatarId);
        if (userAvatar != null)
        {
            GAME.instance.user.currentAvatarId = userAvatar.id;
            GAME.instance.SaveAvatars();
            StartCoroutine("SelectAvatarObject");
        }
        else
        {
            
            UserAvatar availableAvatar = GameData.instance.avatars.Find(p => p.id == avatarId);
            

            // If coins fall short, nothing changes and no message is shown.
            if (GAME.instance.user.coins >= availableAvatar.avatarPrice)
            {
                GAME.instance.UnlockAvatar(availableAvatar);
                GAME.instance.user.currentAvatarId = availableAvatar.id;
                GAME.instance.SaveAvatars();
                
                GAME.instance.user.coins -= availableAvatar.avatarPrice;
                GAME.instance.SaveUser();
                UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP).GetComponent<UI_TopBar>().UpdateUserDetails();
                // Rebuilding also starts SelectAvatarObject, so the marker moves to the new
                // avatar.
                RefreshAvatars();
            }
        }
        


    }

    void Update()
    {
        if (isMoving)
        {
            // Moves 15% of the remaining way each frame; once within 0.05 units the marker is
            // parented to the current item and centred, so it follows that item afterwards.
            imageSelected.transform.position = Vector3.Slerp(imageSelected.transform.position, vTarget, 0.15f);
            if (Vector3.Distance(imageSelected.transform.position, vTarget) < 0.05f)
            {
                 isMoving = false;

                GameObject currentSelected = itemAvatar.transform.parent.Find(GAME.instance.user.currentAvatarId.ToString()).gameObject;

                imageSelected.transform.parent = currentSelected.transform;
                imageSelected.transform.localPosition = Vector3.zero;
            }
        }
    }

    IEnumerator SelectAvatarObject()
    {
        // Destroy takes effect at the end of the frame, so after this wait the items removed by
        // CleanAvatars are gone and Find by id reaches the new copy.
        yield return new WaitForSeconds(0.1f);

        GameObject currentContact = itemAvatar.transform.parent.Find(GAME.instance.user.currentAvatarId.ToString()).gameObject;
        currentContact.transform.Find("Image_Status").gameObject.SetActive(false);
        currentContact.transform.Find("Image_Status/Text_Price").GetComponent<Text>().text = "";

        //Attach the selected image to the avatar
        vTarget = currentContact.transform.position;
        imageSelected.gameObject.SetActive(true);
        // Kept outside the item list while it moves, so it is not tied to any single item.
        imageSelected.transform.parent = itemAvatar.transform.parent.parent;
        isMoving = true;

        UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP).GetComponent<UI_TopBar>().UpdateUserDetails();
    }

    void RefreshAvatars()
    {
        CleanAvatars();
        ShowAvatars();
    }

    void CleanAvatars()
    {
        // Detaches the marker first, since destroying the item it sits under would destroy it too.
        imageSelected.transform.parent = itemAvatar.transform.parent.parent;
        GameObject[] allItems = GameObject.FindGameObjectsWithTag("AvatarItem");
        foreach (GameObject item in allItems)
        {
            Destroy(item);
        }
    }

    void ShowAvatars()
    {
        foreach (UserAvatar avatar in GameData.instance.avatars)
        {
            GameObject newAvatar = Instantiate(itemAvatar);
            newAvatar.transform.parent = itemAvatar.transform.parent;
            newAvatar.transform.localScale = Vector3.one;
            newAvatar.transform.localPosition = Vector3.zero;
            // The tag lets CleanAvatars find and remove these clones on the next rebuild.
            newAvatar.tag = "AvatarItem";

            newAvatar.GetComponent<Image>().sprite = Resources.Load < Sprite >("Avatars/" + avatar.id.ToString());
            if(GAME.instance.user.avatarsOwned.Find(p => p.id == avatar.id) != null)
            {
                newAvatar.transform.transform.Find("Image_Status").gameObject.SetActive(false);
                newAvatar.transform.transform.Find("Image_Status/Text_Price").GetComponent<Text>().text = "";
            }
            else
            {
                newAvatar.transform.transform.Find("Image_Status").gameObject.SetActive(true);
                newAvatar.transform.transform.Find("Image_Status").GetComponent<Image>().sprite = imageAvatarLocked;
                // Price with group separators, e.g. 15000 shows as 15,000 in an en-US culture.
                newAvatar.transform.transform.Find("Image_Status/Text_Price").GetComponent<Text>().text = avatar.avatarPrice.ToString("N0");
            }

            // The current avatar's badge is always hidden, whatever the owned check set.
            if(avatar.id == GAME.instance.user.currentAvatarId)
            {
                newAvatar.transform.transform.Find("Image_Status").gameObject.SetActive(false);
                newAvatar.transform.transform.Find("Image_Status/Text_Price").GetComponent<Text>().text = "";
            }

            newAvatar.name = avatar.id.ToString();
            newAvatar.SetActive(true);


        }
        StartCoroutine("SelectAvatarObject");
    }
}
