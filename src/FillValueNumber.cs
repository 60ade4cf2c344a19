/*
 * Every frame, writes the target Image's fill amount to this object's Text as a rounded
 * percentage, so 0.456 shows as "46".
 */
using UnityEngine;
using UnityEngine.UI;

public class FillValueNumber : MonoBehaviour
{
    public Image TargetImage;

    private void Update()
    {
        float fillValue = TargetImage.fillAmount * 100;
        gameObject.GetComponent<Text>().text = fillValue.ToString("F0");
    }
}
