/*
 * Shop panel: maps pack buttons 0, 1 and 2 to the 15000, 45000 and 95000 coin products.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Shop : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void BuyPackage(int pack)
    {
        switch (pack)
        {
            case 0:
                InAppManager.instance.BuyConsumable(15000);
                break;
            case 1:

                InAppManager.instance.BuyConsumable(45000);
                break;
            case 2:

                InAppManager.instance.BuyConsumable(95000);
                break;
        }

        // The purchase only starts above; coins are added later in InAppManager.ProcessPurchase.
        GAME.instance.SaveUser();

        UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP).GetComponent<UI_TopBar>().UpdateUserDetails();
    }
}
