/*
 * Sets up and runs a single race scene: at Start it reads the saved race settings from
 * PlayerPrefs, builds a pool of opponent car types for the chosen difficulty, spawns the player
 * and the opponents on randomly drawn start points, and gives the player car to the camera. Every
 * car's race record goes into raceCars. A coroutine re-sorts that list every quarter second to
 * work out the player's place. RaceComplete records finishers and ends the race for the player.
 * While racing, Update turns screen touches and device tilt into controller inputs, and
 * FixedUpdate pushes the player car forward while the UI reports nitro as on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

public class RaceManager : MonoBehaviour {

    /// <summary>
    /// Overwritten in Start with the opponent count of the current level, so the Inspector value
    /// only matters until then.
    /// </summary>
    public int totalOpponentCars = 3;
    public RaceUI raceUI;

    //List of all cars available to user in the game; used to randomly create ai's
	List<Car> allAICars = new List<Car>();

    /// <summary>
    /// Holds the race records of the player and every opponent. UpdatePositions replaces it with a
    /// re-sorted list every quarter second, so index 0 is the current leader and no index stays
    /// tied to one car.
    /// </summary>
    public List<Car> raceCars = new List<Car>();
    /// <summary>
    /// Cars in the order they finished; a car's place is its index plus one.
    /// </summary>
    public List<Car> raceWinners = new List<Car>();

    public int levelID;
    public int totalLaps;
    public int currentCar;

    public int trackNumber;

    //difficulty determines which cars will be created
    public int difficulty;

    /// <summary>
    /// Start points not yet taken. GetStartingPosition removes each one it hands out, so the list
    /// must hold at least one point per car, opponents plus the player.
    /// </summary>
    List<Transform> startPositions = new List<Transform>();

    /// <summary>
    /// The player's 1-based place, refreshed by UpdatePositions.
    /// </summary>
    public int currentPosition = 1;
	int currentCamera;

    /// <summary>
    /// Impulse added per physics step while nitro is on; it stays 1 until ApplyCarValues sets it
    /// from the player car's nitro stat.
    /// </summary>
    float currentNitroPower = 1f;

    public Car myCar;
    public Transform playerCarObject;
    public RCC_CarControllerV3 myCarController;

    /// <summary>
    /// Rebuilt in Start from the children of the waypoints container, in hierarchy order. ResetCar
    /// uses its count to wrap from the last waypoint back to the first.
    /// </summary>
    public List<Transform> waypoints = new List<Transform>();
    public GameState currentGameState;
    public RCC_Camera rccCamera;
    /// <summary>
    /// Set by RaceComplete to the player's finishing place when the player did not finish first.
    /// </summary>
    public int myCarEndPosition;

    /// <summary>
    /// Pixel thresholds for the touch zones in Controls, taken from the screen size once in Start:
    /// the split between the left and right halves, and the top of the bottom third.
    /// </summary>
    int halfX;
    int thirdY;

    public enum GameState
    {
        RUNNING,
        PAUSED,
        GAMEOVER
    }

    #region Internal
    /// <summary>
    /// Order matters here. The settings must be read before the difficulty pool is built, and the
    /// start points must be collected before any car takes one. The camera distance is set last
    /// because rccCamera is only looked up a few lines before it.
    /// </summary>
    void Start(){

		GetCurrentRaceValues ();
        CreateCarsAccordingToDifficulty();

        PopulateStartPositions();

        CreateUserCar();
        CreateAICars ();
        ResetAllCars();
		SetCamera();

		// Runs the first place update right away; the coroutine then restarts itself every 0.25
		// seconds.
		StartCoroutine("UpdatePositionsThread",0);
        
		myCar = raceCars.Find (p => p.carType == Car.UserType.PLAYER);

        halfX = Screen.width / 2;
        thirdY = Screen.height / 3;

        raceUI  = GameObject.Find("RaceUI").GetComponent<RaceUI>();
        rccCamera = GameObject.Find("RCCCamera").GetComponent<RCC_Camera>();

        // Cleared first so the children found in the container are not added on top of any entries
        // set in the Inspector.
        waypoints.Clear();

        foreach(Transform point in GameObject.Find("Waypoints Container").transform)
        {
            waypoints.Add(point);
        }

        SetDefaultCamera();
    }

    /// <summary>
    /// Missing PlayerPrefs keys fall back to level 2, 2 laps, track 0 and difficulty 0. The level
    /// id is used directly to look up the level in GameData, which supplies the opponent count.
    /// </summary>
    void GetCurrentRaceValues()
    {
        levelID = PlayerPrefs.GetInt("UR_Level", 2);
        totalLaps = PlayerPrefs.GetInt("UR_TotalLaps", 2);
        currentCar = GAME.instance.user.currentCarId;
        trackNumber = PlayerPrefs.GetInt("UR_TrackNumber", 0);
        difficulty = PlayerPrefs.GetInt("UR_Difficulty", 0);

        var myLevel = GameData.instance.levels[levelID];
        totalOpponentCars = myLevel.opponentCars;
    }

    /// <summary>
    /// Turns a car's stats into controller settings by dividing each stat by 10 and scaling it. For
    /// example, a handling stat of 5 gives a steer angle of 5 / 10 * 70 = 35. Engine torque is
    /// derived from the top speed stat, not from a stat of its own.
    /// </summary>
    void ApplyCarValues(RCC_CarControllerV3 controller, Car car)
    {
        var topSpeedMultiplier = 500;
        var topEngineTorque = 10000;
        var brakesMultiplier = 8000;
        var nitroMultiplier = 100;
        var handlingMultiplier = 70;

        var topSpeed = (car.topSpeed / 10) * topSpeedMultiplier;
        var engineTorque = (car.topSpeed / 10) * topEngineTorque;
        var brakes = (car.brakes / 10) * brakesMultiplier;
        var nitro = (car.nitro / 10) * nitroMultiplier;
        var handling = (car.handling / 10 ) * handlingMultiplier;

        // Opponents ignore their own handling and brakes stats: every AI car gets a steer angle of
        // 70 * 0.9 = 63, brake torque of 8000 * 0.9 = 7200, and front-wheel drive.
        if(car.carType == Car.UserType.AI)
        {
            Debug.Log("AI Car Steering");
            handling = handlingMultiplier * 0.90f;
            brakes = brakesMultiplier * 0.90f;
            controller.steerAngleSensitivityAdjuster = true;
            controller._wheelTypeChoise = RCC_CarControllerV3.WheelType.FWD;
        }

        controller.maxspeed = topSpeed;
        controller.engineTorque = engineTorque;
        controller.brakeTorque = brakes;
        controller.orgSteerAngle = handling;

        // Only the player's nitro value is kept, since NOS pushes only the player car; an
        // opponent's nitro value is computed and then dropped.
        if(car.carType == Car.UserType.PLAYER)
        currentNitroPower = nitro;

        controller.TorqueCurve();
    }

    void Update(){
        Controls();
    }

    /// <summary>
    /// The nitro force is applied here so that it is added once per physics step rather than once
    /// per rendered frame.
    /// </summary>
    void FixedUpdate()
    {
        NOS();
    }

    /// <summary>
    /// Collects every child of the StartPositions object; GetStartingPosition then uses up this
    /// list as cars are spawned.
    /// </summary>
    void PopulateStartPositions(){
        foreach(Transform point in GameObject.Find("StartPositions").transform)
        {
            startPositions.Add(point);
        }

        Debug.Log("Initializing " + startPositions.Count + " Start Positions");
    }
    /// <summary>
    /// Fills the opponent pool with a fixed set of car ids for each difficulty from 0 to 20, and
    /// with ids 0 to 5 for any value outside that range. The checks are independent, but only one
    /// can match a given value. Several difficulties share a set; for example, 7 through 11 all use
    /// ids 3, 4, 5 and 6.
    /// </summary>
    void CreateCarsAccordingToDifficulty()
    {
        //Beginner
        if (difficulty == 0)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 0));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
        }
        //อ่อน
        if (difficulty == 1)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
        }
        //กลาง
        if (difficulty == 2)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 0));
        }
        //ยาก
        if (difficulty == 3)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
        }
        //เก่งๆ
        if (difficulty == 4)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
        }
        //กาจๆ
        if (difficulty == 5)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
        }
        //ยอดฝีมือ
        if (difficulty == 6)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
        }
        //ตัวพ่อ
        if (difficulty == 7)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        //เก่งพิลึก
        if (difficulty == 8)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        //อัจฉริยะพิฆาต
        if (difficulty == 9)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        //กระดูกเหล็ก
        if (difficulty == 10)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        //กระดูกเหล็กเหาะ
        if (difficulty == 11)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        //แขนยาว
        if (difficulty == 12)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
        }
        //แขนยาวเหาะ
        if (difficulty == 13)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
        }
        //ไม้กลั่น
        if (difficulty == 14)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        //นักแข่งชายหาด
        if (difficulty == 15)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        //นักแข่งชายหาดเหาะ
        if (difficulty == 16)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        //นักแข่งพลิกฟ้า
        if (difficulty == 17)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        //นักแข่งฝีปาก
        if (difficulty == 18)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        //นักแข่งเร่งครัว
        if (difficulty == 19)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        //นักแข่งสายด่วน
        if (difficulty == 20)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        // Catches every value the checks above do not, including negatives.
        if (difficulty < 0 || difficulty > 20)
        {
            //legend
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 0));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
        }
    }
    /// <summary>
    /// Spawns totalOpponentCars opponents, each drawn at random from the pool. The draw is with
    /// replacement, so one car type can appear several times, and the pool must not be empty. With
    /// a pool of 2 and 3 opponents, at least one type always repeats.
    /// </summary>
    void CreateAICars()
    {
        for(int i=0;i<totalOpponentCars;i++)
        {
            int randomCarInt = UnityEngine.Random.Range(0, allAICars.Count);
            var id = allAICars[randomCarInt].id;

            // The prefab is loaded by id from the Cars folder in Resources, so every pooled id
            // needs a matching prefab there.
            GameObject aiCar = Instantiate(Resources.Load("Cars/" + id) as GameObject);
            var ai = aiCar.GetComponent<RCC_CarControllerV3>();
            // Cars start unable to move until EnableAllCars is called.
            ai.canControl = false;

            Vector3 startPosition = GetStartingPosition();

            aiCar.transform.position = startPosition;

            aiCar.AddComponent<RCC_AICarController>();
            aiCar.gameObject.SetActive(true);

            // The record kept in raceCars is the one returned by CloneCarObject. It is marked as
            // AI and linked to the spawned object, and the RaceCarScript on that object points
            // back to the same record.
            var cloneCar = GameData.instance.CloneCarObject(allAICars[randomCarInt]);
            cloneCar.carType = Car.UserType.AI;
            cloneCar.thisCarObject = aiCar;
            aiCar.gameObject.AddComponent<RaceCarScript>();
            aiCar.gameObject.GetComponent<RaceCarScript>().thisCar = cloneCar;

            // Faces the car toward the first waypoint so it starts pointed along the course.
            aiCar.transform.LookAt(GameObject.Find("Waypoint 0").transform);
            CreateTarget(aiCar.gameObject,false);

            raceCars.Add(cloneCar);

            // Stats are applied after the type is set to AI, because ApplyCarValues overrides
            // steering, brakes and drive type for AI cars.
            ApplyCarValues(aiCar.GetComponent<RCC_CarControllerV3>(),cloneCar);
        }

    }

    /// <summary>
    /// Attaches a marker prefab at the car's origin, blue for the player and red for opponents;
    /// parenting makes the marker move with the car.
    /// </summary>
    void CreateTarget(GameObject carObject,bool isPlayer)
    {
        GameObject target;

        if(isPlayer)
        target = Instantiate(Resources.Load("Misc/BlueTarget") as GameObject);
        else
        target = Instantiate(Resources.Load("Misc/RedTarget") as GameObject);

        target.transform.parent = carObject.transform;
        target.transform.localPosition = Vector3.zero;

    }
    /// <summary>
    /// Spawns the player's selected car, gives it a start point, marks its record as the player's,
    /// and stores the controller that Controls, NOS and ResetCar drive. Start calls it before
    /// CreateAICars, so the player draws first from the full set of start points.
    /// </summary>
    void CreateUserCar()
    {
        var userCar = GameData.instance.GetCarById(GAME.instance.user.currentCarId);

        GameObject chosenCar = Instantiate(Resources.Load("Cars/" + userCar.id) as GameObject);

        Vector3 startPosition = GetStartingPosition();

        chosenCar.transform.position = startPosition;

        playerCarObject = chosenCar.transform;
        playerCarObject.gameObject.SetActive(true);

        // Marking the car as PLAYER before ApplyCarValues makes that call keep this car's nitro
        // value.
        userCar.carType = Car.UserType.PLAYER;
        userCar.thisCarObject = chosenCar;
        playerCarObject.gameObject.AddComponent<RaceCarScript>();
        playerCarObject.gameObject.GetComponent<RaceCarScript>().thisCar = userCar;

        raceCars.Add(userCar);

        myCarController = playerCarObject.GetComponent<RCC_CarControllerV3>();
        myCarController.canControl = false;
        CreateTarget(playerCarObject.gameObject,true);

        ApplyCarValues(myCarController,userCar);

        chosenCar.transform.LookAt(GameObject.Find("Waypoint 0").transform);
                
	}

    /// <summary>
    /// Lets every race car take input. The player's controller is also reached through raceCars, so
    /// the last line sets it a second time.
    /// </summary>
    public void EnableAllCars()
    {
        for (int i = 0; i < raceCars.Count; i++)
        {
            raceCars[i].thisCarObject.GetComponent<RCC_CarControllerV3>().canControl = true;
        }

        myCarController.canControl = true;
    }
    public void DisableCar(RCC_CarControllerV3 carController)
    {
        carController.canControl = false;
    }

    /// <summary>
    /// Zeroes lap and waypoint progress for every car; Start calls it once all cars exist.
    /// </summary>
    public void ResetAllCars()
    {
        foreach(Car car in raceCars)
        {
            car.currentLap = 0;
            car.currentWaypoint = 0;
            car.waypointsInCurrentLap.Clear();
        }
    }

    /// <summary>
    /// Records each car as finished only once; repeated calls for the same car are ignored.
    /// Finishing order follows the order of calls, so if two opponents finish before the player,
    /// the player's end position is 3.
    /// </summary>
    public void RaceComplete(Car car)
    {
        if (!raceWinners.Contains(car))
        {
            raceWinners.Add(car);
            DisableCar(car.thisCarObject.GetComponent<RCC_CarControllerV3>());
            if (car.carType == Car.UserType.PLAYER)
            {
                // The player wins only when no other car finished first. A win pays the level
                // reward, saves the user and unlocks the next level id.
                if (raceWinners.Count > 1)
                {
                    myCarEndPosition = raceWinners.Count;
                    foreach (var raceCar in raceCars)
                    {
                        raceCar.currentLap = 0;
                        raceCar.currentWaypoint = 0;
                        raceCar.waypointsInCurrentLap.Clear();
                    }
                    raceUI.ShowLostPanel();
                }
                else
                {
                    GAME.instance.user.coins += GameData.instance.levels[levelID].reward;
                    GAME.instance.SaveUser();
                    GAME.instance.UnlockLevel(levelID + 1);
                    raceUI.ShowWonPanel();
                    foreach (var raceCar in raceCars)
                    {
                        raceCar.currentLap = 0;
                        raceCar.currentWaypoint = 0;
                        raceCar.waypointsInCurrentLap.Clear();
                    }
                }

            }
        }
    }
    public void DisableAllCars()
    {
        for (int i = 0; i < raceCars.Count; i++)
        {
            raceCars[i].thisCarObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        }

        myCarController.canControl = false;
    }

    void SetCamera(){
        GameObject.Find("RCCCamera").GetComponent<RCC_Camera>().playerCar = playerCarObject;
    }

    /// <summary>
    /// Picks a random remaining start point and removes it, so no two cars share one. Integer
    /// Random.Range excludes its upper bound, so the index is valid while any points remain; once
    /// the list is empty, the indexing throws.
    /// </summary>
    Vector3 GetStartingPosition()
    {
        var index = UnityEngine.Random.Range(0, startPositions.Count);
        Vector3 startPosition = startPositions[index].position;

        startPositions.RemoveAt(index);
        return startPosition;
    }

    /// <summary>
    /// Editor-only drawing: a large translucent sphere with a small red core at each start point,
    /// skipped when no StartPositions object exists.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(.2f, .2f, .2f, .5f);
        if (GameObject.Find("StartPositions") != null)
        {
            foreach (Transform p in GameObject.Find("StartPositions").transform)
            {
                Gizmos.DrawSphere(p.transform.position, 2);
            }
        }

        Gizmos.color = Color.red;

        if (GameObject.Find("StartPositions") != null)
        {
            foreach (Transform p in GameObject.Find("StartPositions").transform)
            {
                Gizmos.DrawSphere(p.transform.position, .2f);
            }
        }
    }
    #endregion;
    

    #region User
    /// <summary>
    /// Waits, updates the places, then starts a new copy of itself with a 0.25 second delay, so a
    /// single chain keeps running. It is started by name, which lets StopCoroutine with the same
    /// name end it.
    /// </summary>
    IEnumerator UpdatePositionsThread(float delay)
    {
        yield return new WaitForSeconds(delay);
        UpdatePositions();
        StartCoroutine("UpdatePositionsThread", .25f);

    }

    /// <summary>
    /// Orders cars by lap, then by waypoints passed in the current lap, then by
    /// distanceToPreviousWaypoint, all descending. For two cars on lap 2, the one with 5 waypoints
    /// passed is ahead of the one with 3; only a tie on both falls through to distance. If no
    /// player car is present, the place becomes 0.
    /// </summary>
    public void UpdatePositions()
    {
        
                raceCars = raceCars.OrderByDescending(p => p.currentLap)
                .ThenByDescending(p => p.waypointsInCurrentLap.Count)
                .ThenByDescending(p => p.distanceToPreviousWaypoint).ToList<Car>();

            currentPosition = raceCars.FindIndex(p => p.carType == Car.UserType.PLAYER) + 1;

       
    }

    /// <summary>
    /// Only shows or hides the child named NOS under the player car; the force itself depends on
    /// raceUI.isNOSOn.
    /// </summary>
    public void NOSOn(){
        myCarController.transform.Find("NOS").gameObject.SetActive(true);
    }

    public void NOSOff(){
        myCarController.transform.Find("NOS").gameObject.SetActive(false);
    }
    /// <summary>
    /// Moves the player car onto the waypoint object named after its current waypoint and faces it
    /// toward the next one, wrapping to Waypoint 0 after the last. With 10 waypoints and current
    /// waypoint 9, 9 + 1 &gt;= 10, so the car faces Waypoint 0. A current waypoint of 0 or -1 skips
    /// the move, but the 3-unit lift below always happens.
    /// </summary>
    public void ResetCar(){
        if(myCar.currentWaypoint != 0 && myCar.currentWaypoint != -1){
                myCar.thisCarObject.transform.position = GameObject.Find("Waypoint "+ myCar.currentWaypoint).transform.position;

                if (myCar.currentWaypoint + 1 >= waypoints.Count) //make sure the car resets in the direction of race
                {
                    myCar.thisCarObject.transform.LookAt(GameObject.Find("Waypoint 0").transform);
                }
                else
                {
                    myCar.thisCarObject.transform.LookAt(GameObject.Find("Waypoint " + (myCar.currentWaypoint + 1)).transform);
                }
            }
            myCarController.transform.position = new Vector3(myCarController.transform.position.x,myCarController.transform.position.y + 3,myCarController.transform.position.z);
    }

    /// <summary>
    /// Cycles the chase camera through three distance and height presets, from 0 to 2 and back to
    /// 0. Since currentCamera starts at 0, which matches the default, the first press moves to the
    /// closer preset 1.
    /// </summary>
    public void ChangeCamera(){
        float distance = 0;float height = 0;
        this.currentCamera++;
        if(this.currentCamera>=3){
            this.currentCamera = 0;
        }
        switch(this.currentCamera){
            case 0:
            distance = 2.6f;height = 1.09f;
            break;
            case 1:
            distance = 1.6f;height = 0.9f;
            break;
            case 2:
            distance = 5;height = 3;
            break;
        }

        this.rccCamera.TPSDistance = distance;
        this.rccCamera.TPSHeight = height;
    }

    public void SetDefaultCamera()
    {
        this.rccCamera.TPSDistance = 2.6f;
        this.rccCamera.TPSHeight = 1.09f;
    }


    /// <summary>
    /// Holding a touch or mouse button in the bottom third gives gas on the right half and brake on
    /// the left. A press above that area, or exactly on the middle column, leaves the previous
    /// inputs as they were. Releasing clears gas, brake and handbrake. Steering always follows the
    /// device's tilt on the x axis.
    /// </summary>
    void Controls(){

        if(Input.GetMouseButton(0)){
            if(Input.mousePosition.x > halfX && Input.mousePosition.y < thirdY){
                myCarController.gasInput = 1;
                myCarController.brakeInput = 0;
                myCarController.handbrakeInput = 0;}
            else if (Input.mousePosition.x < halfX && Input.mousePosition.y < thirdY){
                myCarController.brakeInput = 1;
                myCarController.gasInput = 0;
                myCarController.handbrakeInput = 0;
            }
        }else{
            myCarController.gasInput = 0;
            myCarController.brakeInput = 0;
            myCarController.handbrakeInput = 0;
        }

        myCarController.steerInput = Input.acceleration.x;
    }

    /// <summary>
    /// While the UI reports nitro on, adds currentNitroPower as an impulse along the car's local
    /// forward axis on every physics step.
    /// </summary>
    private void NOS() {
        if (raceUI.isNOSOn)
        {
            Debug.Log("Adding nitro power of " + currentNitroPower);
            myCarController.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0,0,currentNitroPower),ForceMode.Impulse);
        }
    }
    #endregion
}
