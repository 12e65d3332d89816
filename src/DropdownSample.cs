/*
 * On a button click, writes both dropdowns' selected indices to the text, or an error when the
 * placeholder dropdown has no selection.
 */
using TMPro;
using UnityEngine;

public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI text;

    [SerializeField]
    TMP_Dropdown dropdownWithoutPlaceholder;

    [SerializeField]
    TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // A value of -1 means no option is selected.
        text.text = dropdownWithPlaceholder.value > -1
            ? "Selected values:\n"
              + dropdownWithoutPlaceholder.value
              + " - "
              + dropdownWithPlaceholder.value
            : "Error: Please make a selection";
    }
}
