/*
 * Shows or hides the donation panel, and opens the configured donation address through
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class DonationWindow : MonoBehaviour
{

    public GameObject donation_window;
    public string donation_website;

    public void GoToDonationWindow()
    {
        donation_window.SetActive(true);            
    }

    public void CloseDonationWindow()
    {
        donation_window.SetActive(false);
    }

    public void Donate()
    {
        Application.OpenURL(donation_website);
    }
}
