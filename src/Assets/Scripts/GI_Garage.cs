/*
 * Builds a garage showroom from the car catalogue. For each car, its prefab is loaded from
 * Resources by id, the chassis is moved under carsParent and named after the id, and the rest of
 * the prefab is destroyed. Cars are hidden by parking them at (700,700,700) and shown by moving
 * them back near the origin, so active state is never toggled. ShowCurrentCar and ShowCarById find
 * a chassis by its id name, hide the previous one and remember the new one; SetActiveTrue is then
 * needed to bring it into view.
 */
using UnityEngine;

public class GI_Garage : MonoBehaviour {
    public GameObject carsParent;
    public Car myCar;
    public GameObject currentCarObject;
    public GameObject unusedCamera;
    public GameObject cameraMoving3D;
    public GameObject cameraStill3D;
    void Start () {
        foreach (Car car in GameData.instance.cars)
        {
            // Prefabs must sit at Resources/Cars/<id>; for example, car 3 loads "Cars/3".
            GameObject thisCar = Instantiate(Resources.Load("Cars/"+car.id), carsParent.transform,false) as GameObject;
            GameObject thisChassis = thisCar.GetComponent<RCC_CarControllerV3>().chassis;
            thisChassis.transform.parent = carsParent.transform;
            thisChassis.transform.localPosition = new Vector3(0, 0.5f, 0);
            // Removing "(Clone)" leaves the prefab name, which must equal the car id for the later
            // Find by id to succeed.
            thisChassis.name = thisCar.name.Replace("(Clone)","");
            // The RCC_Chassis component is removed from the detached chassis before its source
            // prefab is destroyed.
            Destroy(thisChassis.GetComponent<RCC_Chassis>());
            thisChassis.SetActive(true);
            SetActiveFalse(thisChassis);
            Destroy(thisCar);
        }

        this.currentCarObject = ShowCurrentCar();
        SetActiveTrue(currentCarObject);
        // The extra camera is switched off one second after setup.
        Invoke("SetCameraToUsed", 1.0f);
    }
    private void SetCameraToUsed()
    {
        unusedCamera.SetActive(false);
    }
    public GameObject ShowCurrentCar()
    {
        if (currentCarObject != null)
        {
            SetActiveFalse(currentCarObject);
        }
        if (GAME.instance != null)
        {
            // When GAME.instance is absent, no car is chosen and null is returned.
            this.myCar = GameData.instance.GetCarById(GAME.instance.user.currentCarId);
            if (carsParent.transform.Find(this.myCar.id.ToString()) != null)
            {
                GameObject g = carsParent.transform.Find(this.myCar.id.ToString()).gameObject;
                this.currentCarObject = g;
                return g;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
        
    }
    public GameObject ShowCarById(int id)
    {
        
        if (currentCarObject != null)
        {
            SetActiveFalse(currentCarObject);
        }
        this.myCar = GameData.instance.GetCarById(id);
        // Unlike ShowCurrentCar, a missing child here throws instead of returning null.
        GameObject g = carsParent.transform.Find(this.myCar.id.ToString()).gameObject;
        this.currentCarObject = g;
        return g;
    }
    public void SetActiveFalse(GameObject g)
    {
        if (g != null)
        {
            // Parking the car far away hides it while it stays active.
            g.transform.localPosition = new Vector3(700, 700, 700);
        }
    }
    public void SetActiveTrue(GameObject g)
    {
        if (g != null)
        {
            g.transform.localPosition = new Vector3(0, 0.25f, 0);
        }

    }

}
