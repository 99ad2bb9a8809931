/*
 * Wraps a UI Slider with an altitude label and a distance label found by object name. TouchDown
 * and TouchUp set a flag so that getTouchValue gives the slider value only while it is held and -1
 * otherwise, which the simulation reads to tell dragging from playback. Hidden at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderScript : MonoBehaviour {

    private Slider slider;
    private Text altitudeLabel;
    private Text distanceLabel;
    private bool isSliding = false;

    void Awake()
    {
        slider = GetComponent<Slider>();
        altitudeLabel = GameObject.Find("Altitude").GetComponent<Text>();
        distanceLabel = GameObject.Find("Distance").GetComponent<Text>();
        hideSlider();
    }

    public void TouchDown()
    {
        isSliding = true;
    }
    public void TouchUp()
    {
        isSliding = false;
    }

    //Renvoi la valeur du slider si le curseur est appuyé, -1 sinon
    public float getTouchValue()
    {
        if (isSliding)
        {
            return slider.value;
        }else
        {
            return -1;
        }
    }

    //Change la valeur du slider
    public void setValue(float newValue){
        slider.value = newValue;
    }

    //Change l'altitude affichée
    public void setAltitude(int altitude){
        altitudeLabel.text = altitude.ToString() + "m";
    }

    //Change la distance parcourue affichée
    public void setDistance(float distance){
        // One decimal: 2.36 is shown as "2.4 Km".
        distanceLabel.text = distance.ToString("0.0") + " Km";
    }

    public void showSlider(){        
        gameObject.SetActive(true);
    }

    public void hideSlider(){        
        gameObject.SetActive(false);
    }
}
