/*
 * Runs a car-selection screen. Each child of this object is a car, shown one at a time together
 * with the Specific and price entries at the same index. Start adds the last session's earnings
 * into the saved total. The toggle methods then show either the lock and Buy button or the Next
 * button, depending on "Ucars". BuyCar opens the confirmation dialog, ConfirmButton charges the
 * price and saves the purchase, and play saves the choice before loading the level-select scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class vehicleSelection : MonoBehaviour
{
    /// <summary>
    /// Start fills this from direct children in hierarchy order, so that order defines each car's
    /// index, and Specific, price and vehicleprice must follow it.
    /// </summary>
    public List<GameObject> CarList;
    /// <summary>
    /// Index of the car on display, shared by every button handler.
    /// </summary>
    int index = 0;
    int x = 0;
    public Text totalEarnings;
    public GameObject[] Specific;
  
    public GameObject locked;
    public GameObject loading;
    public GameObject ConfirmBtn;
    public GameObject BuyBtn;
    /// <summary>
    /// In-memory balance; ConfirmButton subtracts from it and writes it back to "TotalEarning".
    /// </summary>
    public int TotalEarnings;
    public int[] vehicleprice;
    public GameObject InsuficientCashDialogue;
    public GameObject SureDialogue;
    public GameObject[] price;
    public GameObject Next;
    void Start()
    {
        // Ucars holds the highest car index bought; a car is unlocked when Ucars >= its index, so
        // index 0 always starts unlocked.
        if (PlayerPrefs.HasKey("Ucars") == false)
        {
            PlayerPrefs.SetInt("Ucars" , 0);
        }
        TotalEarnings = PlayerPrefs.GetInt("TotalEarning");
        BuyBtn.SetActive(false);

        CarList = new List<GameObject>();
        foreach(Transform child in transform)
        {
            CarList.Add(child.gameObject);
        }

        // Example: CurrentEarning 150 and TotalEarning 1000 give 1150; zeroing CurrentEarning
        // afterwards keeps a reload from adding the 150 twice.
        TotalEarnings = PlayerPrefs.GetInt("CurrentEarning") + PlayerPrefs.GetInt("TotalEarning");
        PlayerPrefs.SetInt("TotalEarning", TotalEarnings);
        totalEarnings.text = "" + PlayerPrefs.GetInt("TotalEarning");
        PlayerPrefs.SetInt("CurrentEarning" , 0);
        Debug.Log(TotalEarnings);
       
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(index);
    }

    public void ToggleLeft()
    {
        // The current car's model, specs and price are hidden before index moves, and the new
        // index's set is shown at the end.
        CarList[index].SetActive(false);
        Specific[index].SetActive(false);
        price[index].SetActive(false);
        // Clamped at 0, so at the first car the same entries are hidden and then shown again.
        if (index != 0)
        {
            index--;
        }
        if (PlayerPrefs.GetInt("Ucars") >= index)
        {
            Debug.Log("Yahaan");
            locked.SetActive(false);
            BuyBtn.SetActive(false);
            Next.SetActive(true);
        }
        else
        {
            InsuficientCashDialogue.SetActive(false);
                locked.SetActive(true);
            ConfirmBtn.SetActive(true);
            BuyBtn.SetActive(true);
            Next.SetActive(false);

        }
        CarList[index].SetActive(true);
        Specific[index].SetActive(true);
        price[index].SetActive(true);
        
    }

    public void ToggleRight()
    {
        BuyBtn.SetActive(false);
        CarList[index].SetActive(false);
        Specific[index].SetActive(false);
        price[index].SetActive(false);
        // Clamped at 2, so this button reaches indices 0 to 2 only.
        if (index != 2)
        {
            index++;
        }

        // Example: with Ucars 1, moving to index 2 shows the lock and Buy button and hides Next.
        if(PlayerPrefs.GetInt("Ucars") >= index)
        {
            Debug.Log("Yahaan");
            locked.SetActive(false);
            BuyBtn.SetActive(false);
            Next.SetActive(true);
        }
        else
        {
            InsuficientCashDialogue.SetActive(false);
            locked.SetActive(true);
            ConfirmBtn.SetActive(true);
            BuyBtn.SetActive(true);
            Next.SetActive(false);
        }
        

        CarList[index].SetActive(true);
        Specific[index].SetActive(true);
        price[index].SetActive(true);
    }

    public void ConfirmButton()
    {
        // Example: balance 500 and price 800 only shows the insufficient-cash dialog and changes
        // nothing.
        if(TotalEarnings < vehicleprice[index])
        {
            InsuficientCashDialogue.SetActive(true);
        }
        else
        {
            InsuficientCashDialogue.SetActive(false);
            TotalEarnings = TotalEarnings - vehicleprice[index];
            totalEarnings.text = "" + TotalEarnings;
            ConfirmBtn.SetActive(true);
            BuyBtn.SetActive(false);
            // Records the purchase under the car object's name, storing its index.
            PlayerPrefs.SetInt(CarList[index].name, index);
            PlayerPrefs.SetInt("TotalEarning", TotalEarnings);
            SureDialogue.SetActive(false);
            locked.SetActive(false);
            // A purchase raises the count to the bought car's index, so that car stays unlocked.
            PlayerPrefs.SetInt("Ucars", System.Math.Max(PlayerPrefs.GetInt("Ucars"), index));
            Next.SetActive(true);
        }
    }

    public void BuyCar()
    {
        // The same affordability check as ConfirmButton, but here money never moves; it only opens
        // the confirmation dialog.
        if (TotalEarnings < vehicleprice[index])
        {
            InsuficientCashDialogue.SetActive(true);
        }
        else
        {
            SureDialogue.SetActive(true);
        }
    }

    public void No()
    {
        SureDialogue.SetActive(false);
    }

    public void Back()
    {
        AdmobScript.instance.showInterstitial();
        loading.SetActive(true);
        SceneManager.LoadScene("Main Menu");
    }

   public void play()
    {
        loading.SetActive(true);
        PlayerPrefs.SetInt(CarList[index].name, index);
        // Stores the chosen index so the next scenes can read which car to use.
        PlayerPrefs.SetInt("Car Selected", index);
        SceneManager.LoadScene("levelSelect");
    }

    public void Cross()
    {
        InsuficientCashDialogue.SetActive(false);
    }
}
