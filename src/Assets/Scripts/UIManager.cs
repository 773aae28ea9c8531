/*
 * Runs a stack of menu panels. On enable it gathers every direct child of the Canvas as a panel
 * and opens the main one. OpenPanel pushes and shows a panel, and BackButtonClicked hides the top
 * panel and shows the one below it. Panels are found by object name, so each child's name must
 * match a PANELNAME value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    public enum PANELNAME
    {
        PANEL_MAIN,
        PANEL_CARSELECTION,
        PANEL_LEVELSELECTION,
        PANEL_AVATARSELECTION,
        PANEL_SHOP,
        PANEL_INGAME,
        PANEL_GAMEEND,

        PANEL_BOTTOM,
        PANEL_TOP
    }

    public List<GameObject> panels = new List<GameObject>();
    public Stack<GameObject> panelStack = new Stack<GameObject>();

    public static UIManager instance;

    /// <summary>
    /// A second UIManager destroys its own object, leaving the first one as instance.
    /// </summary>
    private void Awake()
    {
        if (FindObjectsOfType<UIManager>().Length > 1)
        {
            Destroy(this.gameObject);
            return;
        }

        if (!instance)
        {
            instance = this;
        }
    }

    public GameObject Canvas;

    /// <summary>
    /// Runs on every enable, so the stack is rebuilt and the main panel is shown again each time.
    /// </summary>
    void OnEnable()
    {

        Canvas = GameObject.Find("Canvas");

        panels.Clear();
        panelStack.Clear();

        foreach (Transform child in GameObject.Find("Canvas").transform)
        {
            panels.Add(child.gameObject);
        }

        OpenPanel(GetPanel(PANELNAME.PANEL_MAIN));
    }

    void PopPanel()
    {
        panelStack.Pop();
    }

    void PushPanel(GameObject panel)
    {
        panelStack.Push(panel);
        panel.SetActive(true);
    }

    /// <summary>
    /// Enum.Parse throws if the top panel's name is not a PANELNAME value, and Peek throws on an
    /// empty stack.
    /// </summary>
    public PANELNAME GetCurrentPanel()
    {
        string currentPanel = panelStack.Peek().name;
        return (PANELNAME)System.Enum.Parse(typeof(PANELNAME), currentPanel);
    }

    public GameObject GetPanel(PANELNAME panel)
    {
        return panels.Find(p => p.name == panel.ToString());
    }

    /// <summary>
    /// A popup keeps the current panel visible beneath it; otherwise the current top panel is
    /// hidden first. In both cases the new panel is pushed and shown.
    /// </summary>
    public void OpenPanel(PANELNAME panel, bool isPopup)
    {
        if (!isPopup)
        {
            panelStack.Peek().SetActive(false);
        }

        GameObject newPanel = panels.Find(p => p.name == panel.ToString());

        PushPanel(newPanel);
    }
    public void OpenPanel(GameObject panel)
    {
        PushPanel(panel);
    }

    public void PlayButtonClickSound()
    {
        SFXManager.instance.PlaySound("click");
    }

    /// <summary>
    /// Needs at least two panels on the stack: the top one is hidden and removed, then the one
    /// below is shown again.
    /// </summary>
    public void BackButtonClicked()
    {
        panelStack.Peek().SetActive(false);
        PopPanel();
        panelStack.Peek().SetActive(true);
    }
}
