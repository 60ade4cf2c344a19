/*
 * A button handler writes both dropdowns' selected indices to the label, then replaces that text
 * with an error message when the placeholder dropdown's value is -1 or below.
 */
using TMPro;
using UnityEngine;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        text.text = $"Selected values:\n{dropdownWithoutPlaceholder.value}" +
            $" - {dropdownWithPlaceholder.value}";

        if (dropdownWithPlaceholder.value <= -1)
        {
            text.text = $"Error: Please make a selection";
        }
    }
}
