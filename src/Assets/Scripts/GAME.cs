/*
 * Keeps the player's saved profile in a singleton that survives scene loads and is backed by
 * PlayerPrefs. The profile holds the selected car, avatar and level, coins, owned cars and
 * avatars, and the sound setting. OnEnable loads it and resolves owned ids through
 * GameData.instance, so GameData must already have filled its catalogue. The save and unlock
 * methods write changes back, storing owned ids as comma-terminated lists such as "0,2,".
 */
using System.Collections.Generic;
using UnityEngine;

public class GAME : MonoBehaviour {
    public class UserGameData
    {
        public int currentAvatarId;
        public int currentCarId;
        public int currentLevelId;
        public int coins;
        public List<Car> carsOwned = new List<Car>();
        public List<UserAvatar> avatarsOwned = new List<UserAvatar>();
        public bool isSoundEnabled=true;
    }
    public UserGameData user;
    public static GAME instance;

    /// <summary>
    /// Any extra copy destroys itself, so only the first GAME persists across scene loads.
    /// </summary>
    void Awake ()
    {
        DontDestroyOnLoad(this.gameObject);

        if (FindObjectsOfType<GAME>().Length > 1)
        {
            Destroy(this.gameObject);
            return;
        }
        if (instance == null)
        {
            
            instance = this;
        }
    }
    void OnEnable()
    {
        this.RetrieveUserData();        
    }
    private void RetrieveUserData()
    {
        this.user = new UserGameData();
        string carsOwned = PlayerPrefs.GetString("UR_CarsOwned", "");
        string avatarsOwned = PlayerPrefs.GetString("UR_AvatarsOwned", "");
        this.user.currentCarId = PlayerPrefs.GetInt("UR_Car", 0);
        this.user.currentAvatarId = PlayerPrefs.GetInt("UR_Avatar", 0);
        this.user.coins = PlayerPrefs.GetInt("UR_Coins");
        this.user.currentLevelId = PlayerPrefs.GetInt("UR_Level", 0);
        this.user.isSoundEnabled = PlayerPrefs.GetInt("UR_SoundEnabled", 1) > 0 ? true : false;

        // SaveCars always ends the list with a comma, so a saved "0,3," splits into "0", "3" and
        // "", giving length 3, and the blank part is skipped. A missing or empty key splits into
        // one element, falls to the else branch and grants car 0.
        string[] carIds = carsOwned.Split(',');
        if (carIds.Length > 1)
        {
            for (int i = 0; i < carIds.Length; i++)
            {
                if (carIds[i] != null && carIds[i] != "")
                {
                    // int.Parse throws on non-numeric text. GetCarById returns null for an id not
                    // in the catalogue, and that null is added to the list.
                    this.user.carsOwned.Add(GameData.instance.GetCarById(int.Parse(carIds[i])));
                }
            }    
        }
        else
        {
            // On first run the starting car is granted and saved at once, so the next load takes
            // the parse branch.
            this.user.carsOwned.Add(GameData.instance.GetCarById(0));
            SaveCars();
        }
        string[] avatarIds = avatarsOwned.Split(',');
        if (avatarIds.Length > 1)
        {
            for (int i = 0; i < avatarIds.Length; i++)
            {
                if (avatarIds[i] != null && avatarIds[i] != "")
                {
                    this.user.avatarsOwned.Add(GameData.instance.GetAvatarById(int.Parse(avatarIds[i])));
                }
            }
        }
        else
        {
            this.user.avatarsOwned.Add(GameData.instance.GetAvatarById(0));
            SaveAvatars();
        }
        // Level 0 is marked unlocked again on every load.
        PlayerPrefs.SetInt("isLevel0Unlocked", 1);
        // Applies the stored sound choice to the audio listener as soon as the profile is loaded.
        UpdateSound(user.isSoundEnabled);
        
    }
    public void UnlockLevel(int levelID)
    {
        // The key is built from the id; for example, level 3 writes "isLevel3Unlocked" = 1.
        PlayerPrefs.SetInt("isLevel" + levelID.ToString() + "Unlocked", 1);
    }
    public void UpdateSound(bool isSoundEnabled)
    {
        if (isSoundEnabled)
        {
            PlayerPrefs.SetInt("UR_SoundEnabled", 1);
        }
        else
        {
            PlayerPrefs.SetInt("UR_SoundEnabled", 0);
        }
        // Reading back the value just written keeps user.isSoundEnabled in step with PlayerPrefs.
        this.user.isSoundEnabled = PlayerPrefs.GetInt("UR_SoundEnabled", 1) > 0 ? true : false;

        if (this.user.isSoundEnabled)
        {
            AudioListener.pause = false;
        }
        else {
            // Pausing AudioListener silences all game audio at once.
            AudioListener.pause = true;
        }
    }
    /// <summary>
    /// Owning cars 0 and 2 writes "0,2,", and the selected car id is stored alongside.
    /// </summary>
    public void SaveCars()
    {
        string carIds = "";
        foreach(Car car in this.user.carsOwned)
        {
            carIds += car.id + ",";
        }
        Debug.Log("Cars owned by the user are " + carIds);
        PlayerPrefs.SetString("UR_CarsOwned", carIds);
        PlayerPrefs.SetInt("UR_Car", this.user.currentCarId);
    }
    /// <summary>
    /// Only coins are written here; ownership and selection are saved through SaveCars and
    /// SaveAvatars.
    /// </summary>
    public void SaveUser()
    {
        PlayerPrefs.SetInt("UR_Coins", this.user.coins);
    }
    public void SaveAvatars()
    {
        string avatarIds = "";
        foreach (UserAvatar avatar in user.avatarsOwned)
        {
            avatarIds += avatar.id + ",";
        }
        Debug.Log("Avatars owned by the user are " + avatarIds);
        PlayerPrefs.SetString("UR_AvatarsOwned", avatarIds);
        PlayerPrefs.SetInt("UR_Avatar", this.user.currentAvatarId);
        Debug.Log("Current Avatar id of user is " + user.currentAvatarId);
    }
    /// <summary>
    /// The catalogue instance for the id is stored rather than the object passed in. There is no
    /// ownership check, so each call appends another entry before saving.
    /// </summary>
    public void UnlockCar(Car thisCar)
    {
        int carId = thisCar.id;
        this.user.carsOwned.Add(GameData.instance.GetCarById(carId));
        SaveCars();
    }
    public void UnlockAvatar(UserAvatar thisAvatar)
    {
        int id = thisAvatar.id;
        user.avatarsOwned.Add(GameData.instance.GetAvatarById(id));
        SaveAvatars();
    }
}
