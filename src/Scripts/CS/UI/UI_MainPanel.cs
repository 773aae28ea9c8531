/*
 * Each time the panel is enabled, switches the garage view to its moving 3D camera instead of the
 * still one.
 */
using UnityEngine;

public class UI_MainPanel : MonoBehaviour
{
    public GI_Garage GIGarage;

    void OnEnable()
    {
        GIGarage.cameraMoving3D.gameObject.SetActive(true);
        GIGarage.cameraStill3D.gameObject.SetActive(false);
        // Passes whatever ShowCurrentCar returns straight to SetActiveTrue.
        GIGarage.SetActiveTrue(GIGarage.ShowCurrentCar());
    }

    // Update is called once per frame
    void Update()
    {
    }
}
