/*
 * Holds the fixed catalogue of cars, avatars and levels in a singleton that survives scene loads,
 * and answers lookups by id. Awake fills every list with hard-coded entries, so code using
 * GameData.instance, such as GAME's profile loading, needs this Awake to have run first. Two link
 * strings are kept as public fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoBehaviour {

    /// <summary>
    /// Set by the first GameData to wake; later copies destroy themselves before assigning it.
    /// </summary>
    public static GameData instance;
    public List<Car> cars = new List<Car>();
    public List<UserAvatar> avatars = new List<UserAvatar>();
    public List<Level> levels = new List<Level>();
    public string moreGamesLink = "https://play.google.com/store/apps/details?id=com.fenvolin.ultimatecarracing";
    public string rateLink = "https://play.google.com/store/apps/details?id=com.fenvolin.ultimatecarracing";

    /// <summary>
    /// A duplicate returns before LoadGameData, so only the surviving object fills the catalogue.
    /// </summary>
    void Awake ()
    {
        DontDestroyOnLoad(this.gameObject);
        if (FindObjectsOfType<GameData>().Length > 1)
        {
            Destroy(this.gameObject);
            return;
        }
        if (instance == null)
        {
            instance = this;
        }
        LoadGameData();
    }
    /// <summary>
    /// The lists are appended to without being cleared, so a second call would duplicate every
    /// entry.
    /// </summary>
    public void LoadGameData()
    {
        AddDefaultCars();
        AddDefaultAvatars();
        AddDefaultLevels();
    }
    /// <summary>
    /// Twenty avatars with ids 0 to 19, each with a price. Avatar 0 costs 0, and GAME grants it on
    /// first run.
    /// </summary>
    private void AddDefaultAvatars()
    {
        avatars.Add(new UserAvatar(0, 0));
        avatars.Add(new UserAvatar(1, 1000));
        avatars.Add(new UserAvatar(2, 2000));
        avatars.Add(new UserAvatar(3, 5000));
        avatars.Add(new UserAvatar(4, 7000));
        avatars.Add(new UserAvatar(5, 8000));
        avatars.Add(new UserAvatar(6, 8000));
        avatars.Add(new UserAvatar(7, 8000));
        avatars.Add(new UserAvatar(8, 10000));
        avatars.Add(new UserAvatar(9, 12500));

        avatars.Add(new UserAvatar(10, 15000));
        avatars.Add(new UserAvatar(11, 17500));
        avatars.Add(new UserAvatar(12, 20000));
        avatars.Add(new UserAvatar(13, 25000));
        avatars.Add(new UserAvatar(14, 30000));
        avatars.Add(new UserAvatar(15, 35000));
        avatars.Add(new UserAvatar(16, 40000));
        avatars.Add(new UserAvatar(17, 45000));
        avatars.Add(new UserAvatar(18, 50000));
        avatars.Add(new UserAvatar(19, 75000));
    }
    /// <summary>
    /// The arguments are track number, title, difficulty, opponent count, reward and lap count. For
    /// example, the first entry is track 0, difficulty 1, 2 opponents, reward 500 and 2 laps. There
    /// are fifty levels, and track numbers repeat, so a level is told apart only by its position in
    /// the list.
    /// </summary>
    private void AddDefaultLevels()
    {
        levels.Add(new Level(0, "关卡 1", 1, 2, 500, 2));
        levels.Add(new Level(1, "关卡 2", 2, 2, 1000, 2));
        levels.Add(new Level(0, "关卡 3", 3, 3, 1000, 2));
        levels.Add(new Level(2, "关卡 4", 4, 4, 2000, 2));
        levels.Add(new Level(4, "关卡 5", 4, 2, 5000, 2));

        levels.Add(new Level(2, "关卡 6", 5, 3, 10000, 2));
        levels.Add(new Level(5, "关卡 7", 6, 3, 15000, 2));
        levels.Add(new Level(3, "关卡 8", 6, 3, 15000, 2));
        levels.Add(new Level(6, "关卡 9", 6, 3, 15000, 2));
        levels.Add(new Level(2, "关卡 10", 7, 3, 25000, 3));

        levels.Add(new Level(1, "关卡 11", 7, 3, 25000, 2));
        levels.Add(new Level(0, "关卡 12", 7, 3, 25000, 2));
        levels.Add(new Level(2, "关卡 13", 8, 3, 25000, 2));
        levels.Add(new Level(3, "关卡 14", 8, 3, 25000, 2));
        levels.Add(new Level(4, "关卡 15", 8, 3, 25000, 2));

        levels.Add(new Level(5, "关卡 16", 9, 3, 25000, 2));
        levels.Add(new Level(6, "关卡 17", 9, 3, 25000, 2));
        levels.Add(new Level(1, "关卡 18", 9, 3, 25000, 3));
        levels.Add(new Level(0, "关卡 19", 10, 3, 30000, 3));
        levels.Add(new Level(2, "关卡 20", 10, 3, 30000, 3));

        levels.Add(new Level(0, "关卡 21", 10, 3, 30000, 3));
        levels.Add(new Level(2, "关卡 22", 10, 3, 30000, 4));
        levels.Add(new Level(5, "关卡 23", 10, 3, 35000, 4));
        levels.Add(new Level(3, "关卡 24", 11, 4, 35000, 4));
        levels.Add(new Level(7, "关卡 25", 11, 3, 35000, 3));

        levels.Add(new Level(6, "关卡 26", 11, 6, 35000, 2));
        levels.Add(new Level(5, "关卡 27", 12, 6, 35000, 2));
        levels.Add(new Level(4, "关卡 28", 12, 4, 35000, 2));
        levels.Add(new Level(7, "关卡 29", 13, 2, 35000, 2));
        levels.Add(new Level(6, "关卡 30", 14, 3, 35000, 5));

        levels.Add(new Level(1, "关卡 31", 14, 3, 45000, 3));
        levels.Add(new Level(0, "关卡 32", 15, 1, 45000, 2));
        levels.Add(new Level(2, "关卡 33", 15, 3, 45000, 2));
        levels.Add(new Level(3, "关卡 34", 15, 4, 45000, 1));
        levels.Add(new Level(6, "关卡 35", 15, 5, 45000, 2));

        levels.Add(new Level(5, "关卡 36", 15, 6, 45000, 3));
        levels.Add(new Level(6, "关卡 37", 16, 3, 50000, 2));
        levels.Add(new Level(5, "关卡 38", 16, 3, 50000, 5));
        levels.Add(new Level(6, "关卡 39", 16, 4, 50000, 4));
        levels.Add(new Level(1, "关卡 40", 17, 5, 50000, 5));

        levels.Add(new Level(2, "关卡 41", 17, 6, 50000, 4));
        levels.Add(new Level(3, "关卡 42", 17, 7, 50000, 4));
        levels.Add(new Level(4, "关卡 43", 18, 5, 50000, 5));
        levels.Add(new Level(5, "关卡 44", 18, 6, 50000, 3));
        levels.Add(new Level(6, "关卡 45", 18, 7, 50000, 2));

        levels.Add(new Level(1, "关卡 46", 19, 8, 50000, 2));
        levels.Add(new Level(0, "关卡 47", 19, 10, 50000, 3));
        levels.Add(new Level(2, "关卡 48", 20, 10, 50000, 3));
        levels.Add(new Level(3, "关卡 49", 20, 10, 50000, 7));
        levels.Add(new Level(4, "关卡 50", 20, 10, 50000, 5));

    }
    /// <summary>
    /// Ten cars with ids 0 to 9, matching their list positions. The arguments are id, name, price,
    /// top speed, nitro, handling and brakes. Car 0 costs 0 and is the one GAME grants on first
    /// run.
    /// </summary>
    void AddDefaultCars()
    {
        cars.Add(new Car(0, "Hydra", 0, 6, 0, 5, 5));
        cars.Add(new Car(1, "Onyx", 5000, 7, 3, 4, 7));
        cars.Add(new Car(2, "Dominion", 25000, 9, 5, 7, 9));
        cars.Add(new Car(3, "Prodigy", 75000, 10, 7, 7, 10));
        cars.Add(new Car(4, "Phantom", 150000, 10, 8, 7, 11));
        cars.Add(new Car(5, "Behemoth", 300000, 12, 10, 8, 12));
        cars.Add(new Car(6, "Viper", 500000, 13, 2, 3, 18));
        cars.Add(new Car(7, "Hercules", 750000, 15, 8, 4, 10));
        cars.Add(new Car(8, "Daydream", 1000000, 16, 15, 10, 17));
        cars.Add(new Car(9, "Supremacy", 1500000, 18, 18, 14, 18));
    }

    /// <summary>
    /// Builds a new Car with the same stats but fresh race state: lap 0, an empty waypoint list and
    /// no scene object. Race progress on the copy therefore leaves the catalogue entry untouched.
    /// </summary>
    public Car CloneCarObject(Car carObj)
    {
        return new Car(carObj.id, carObj.carName, carObj.carPrice,carObj.topSpeed,carObj.nitro, carObj.handling,carObj.brakes);
    }

    /// <summary>
    /// List.Find returns null when no car has the id, and GetAvatarById behaves the same way.
    /// </summary>
    public Car GetCarById(int id)
    {
        return cars.Find(p => p.id == id);
    }
    public UserAvatar GetAvatarById(int id)
    {
        return avatars.Find(p => p.id == id);
    }
}
