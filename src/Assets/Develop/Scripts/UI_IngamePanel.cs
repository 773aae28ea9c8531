/*
 * Holds inspector references to the in-race pause panel and NOS fill image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_IngamePanel : MonoBehaviour
{
    public GameObject pausePanel;
    public Image imageNOS;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    
}
