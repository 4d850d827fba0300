using UnityEngine;

//Script used on the main menu and for UI elements
public class MenuManager : MonoBehaviour {

    //UI Elements for the animations in the menu
    public GameObject colorPicker;
    public GameObject colorPickerButton;
    public GameObject nameInputButton;
    public GameObject nameInput;
    public GameObject instructionsButton;
    public GameObject instructions;
    
    //Disables/Enables the appropriate UI elements for the animation.
    public void ToggleColorPicking()
    {
        // Each toggle reads the clicked button's state before changing it, so that button's flip
        // must come last; otherwise the other elements would read the new value.
        colorPicker.SetActive(colorPickerButton.activeSelf);
        nameInputButton.SetActive(!colorPickerButton.activeSelf);
        instructionsButton.SetActive(!colorPickerButton.activeSelf);
        colorPickerButton.SetActive(!colorPickerButton.activeSelf);
    }

    public void ToggleNameInput()
    {
        // Same pattern as colour picking: the panel opens while the other buttons hide, and the
        // order keeps the read valid.
        nameInput.SetActive(nameInputButton.activeSelf);
        instructionsButton.SetActive(!nameInputButton.activeSelf);
        colorPickerButton.SetActive(!nameInputButton.activeSelf);
        nameInputButton.SetActive(!nameInputButton.activeSelf);
    }

    public void ToggleInstructionsInput()
    {
        // Same pattern again; instructionsButton has to be flipped last.
        instructions.SetActive(instructionsButton.activeSelf);
        colorPickerButton.SetActive(!instructionsButton.activeSelf);
        nameInputButton.SetActive(!instructionsButton.activeSelf);
        instructionsButton.SetActive(!instructionsButton.activeSelf);
    }
}
