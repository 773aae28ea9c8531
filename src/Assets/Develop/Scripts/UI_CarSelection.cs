/*
 * Car selection panel: browses GameData cars through the GI_Garage showroom, shows each car's
 * stats, and buys locked cars. Moving to a car the user owns also makes it the current car and
 * saves it, so browsing alone changes the selection; an unowned car shows the buy button with its
 * price instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CarSelection : MonoBehaviour
{
    public int currentCar;
    public GameObject carsParent;
    public GameObject currentCarObject;
    public GameObject noMoneyPanel;
    public Image imageBrakes;
    public Image imageTopSpeed;
    public Image imageHandling;
    public Image imageNitro;
    public Image imageLocked;

    public Text textNameOfCar;

    public GI_Garage GIGarage;

    void OnEnable()
    {
        UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM).GetComponent<UI_BottomBar>().HideButtons();

        // Starts from the saved current car so the garage and this panel agree.
        currentCar = GAME.instance.user.currentCarId;
        currentCarObject = GIGarage.currentCarObject;

        UpdateCarDetails();

        GIGarage.cameraMoving3D.gameObject.SetActive(false);
        GIGarage.cameraStill3D.gameObject.SetActive(true);

        noMoneyPanel.SetActive(false);
    }

    public void NextCar()
    {
        currentCar++;
        // Wraps around: with 5 cars, Next from index 4 goes to 0, and Previous from 0 goes to 4.
        if(currentCar >= GameData.instance.cars.Count)
        {
            currentCar = 0;
        }
        ShowCurrentCar();        
    }

    public void PreviousCar()
    {
        currentCar--;
        if(currentCar < 0)
        {
            currentCar = GameData.instance.cars.Count - 1;
        }
        ShowCurrentCar();
    }

   
    void ShowCurrentCar()
    {
        currentCarObject = GIGarage.ShowCarById(currentCar);
        GIGarage.SetActiveTrue(currentCarObject);

        UpdateCarDetails();


    }

    public void Button_Buy_Clicked()
    {
        Car selectedCar = GIGarage.myCar;

        if(GAME.instance.user.coins >= selectedCar.carPrice)
        {
            GAME.instance.user.coins -= selectedCar.carPrice;
            // Coins are taken both from the user object and from the UR_Coins PlayerPrefs value.
            PlayerPrefs.SetInt("UR_Coins", PlayerPrefs.GetInt("UR_Coins") - selectedCar.carPrice);
            Debug.Log("Unlocking Car " + selectedCar.carName);
            GAME.instance.UnlockCar(selectedCar);

            // Rerunning the details now finds the car owned, which hides the buy button and saves
            // it as current.
            UpdateCarDetails();

            UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP).GetComponent<UI_TopBar>().UpdateUserDetails();
        }
        else
        {

            Debug.Log("Not enough cash to unlock this car" + GAME.instance.user.coins.ToString());
            // Not enough coins: nothing is charged and the no-money panel opens.
            noMoneyPanel.SetActive(true);
        }
    }
    
    void UpdateCarDetails()
    {
        
        Car thisCar = GIGarage.myCar;

        // Each stat is shown on a scale of 20.
        imageBrakes.fillAmount = thisCar.brakes / 20;
        imageTopSpeed.fillAmount = thisCar.topSpeed / 20;
        imageNitro.fillAmount = thisCar.nitro / 20;
        imageHandling.fillAmount = thisCar.handling / 20;

        textNameOfCar.text = thisCar.carName.ToUpper();

        if(GAME.instance.user.carsOwned.Find(p => p.id == thisCar.id) != null)
        {
            UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM).GetComponent<UI_BottomBar>().HideBuyButton();

            imageLocked.gameObject.SetActive(false);
            GAME.instance.user.currentCarId = thisCar.id;
            GAME.instance.SaveCars();
        }
        else
        {
            UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM).GetComponent<UI_BottomBar>().ShowBuyButton(thisCar.carPrice);
            imageLocked.gameObject.SetActive(true);
        }

    }
}
